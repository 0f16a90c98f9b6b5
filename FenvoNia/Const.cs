/// <summary>
/// Holds shared integer result codes and lowercase "true" and "false" strings.
/// </summary>
class MalConst
{
    public static int S_OK = 0;
    public static int S_FALSE = 1;

}

class MalString
{
    public static string StringTrue = "true";
    public static string StringFalse = "false";
}
