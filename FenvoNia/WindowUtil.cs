/*
 * Keeps one process-wide page position in a static field that any caller can set and read back; it
 * starts at (0,0).
 */
using System.Windows;
using System.Windows.Controls;

class WindowUtil
{
    public static Point _pagepos = new Point(0, 0);

    public static void SetPagePosition(Point APos)
    {
        _pagepos = APos;
    }

    public static Point GetPagePosition()
    {
        return _pagepos;
    }
}
