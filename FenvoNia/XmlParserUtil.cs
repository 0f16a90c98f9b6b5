using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class XmlParserUtil {

  //*** first way of reading an XML file - including Attributes and the 'subsequent' elements

  public static bool LoadXmlFile(string AFilename, Hashtable AHashList) {

    // The table is cleared even when the file is missing, so a false result leaves it empty or
    // partly filled.
    AHashList.Clear();
    if (File.Exists(AFilename)) {
      XmlTextReader vXmlReader = new XmlTextReader(AFilename);
      // Null resolver stops external DTDs and entities being fetched while reading.
      vXmlReader.XmlResolver = null;
      try {
        //* read until we find the root.
        while (vXmlReader.Read()) {
          if (vXmlReader.NodeType == XmlNodeType.Element) break;
        }
        //* parse Root Attributes
        if (vXmlReader.HasAttributes) {
          // Root attributes get no prefix and the root name is never part of any key.
          ParseXmlAttributes(vXmlReader, AHashList,"");
        }

        //* loop accross all elements
        while (vXmlReader.Read()) {
          // Empty first-level elements are parsed too, so their attributes are recorded.
          if (vXmlReader.NodeType == XmlNodeType.Element) {
          //* we found parse all first level Elements
          bool vmorenodes = true;
             while (vmorenodes) {
              vmorenodes = ParseXmlTextReader(vXmlReader, AHashList, "");
              vXmlReader.Read();
            }
          }
        }
        vXmlReader.Close();
        return true;
      }
      catch {
        vXmlReader.Close();
        return false;
      }
    }
    else {
      return false;
    }
  }

  //***
  private static void ParseXmlAttributes(XmlTextReader AXmlReader, Hashtable AHashList, string APrefix) {

    for (int vI = 0; vI < AXmlReader.AttributeCount; vI++) {
      AXmlReader.MoveToAttribute(vI);
      if (APrefix!="") {
        // Attribute keys join the element path with "_", so <a><b x="1"/></a> gives "a_b_x" = "1";
        // the whole key is lower-cased.
        AHashList.Add((APrefix+"_"+AXmlReader.Name).ToLower(), AXmlReader.Value);
      }
      else {
        AHashList.Add(AXmlReader.Name.ToLower(), AXmlReader.Value);
      }
    }
    // Returns the reader to the owning element so IsEmptyElement and NodeType refer to it again.
    AXmlReader.MoveToElement();
  }

  //*** make the parse recursive
  private static bool ParseXmlTextReader(XmlTextReader AXmlReader, Hashtable AHashList, string APrefix) {
    // Whitespace between siblings is skipped by reporting "more nodes" so the caller advances with
    // Read.
    if (AXmlReader.NodeType == XmlNodeType.Whitespace) return true;
      string vkey = APrefix;
      if (vkey != "") {
        vkey = vkey + "_" + AXmlReader.Name;

      }
      else {
        vkey = AXmlReader.Name;
      }
      if (AXmlReader.HasAttributes) {
        ParseXmlAttributes(AXmlReader, AHashList,vkey);
      }

      if (AXmlReader.IsEmptyElement) {
        //** no need to read the nodes
        return true;
      }
      bool vRes = true;
      switch (AXmlReader.NodeType) {
        case XmlNodeType.Element :
          while (true) {
            // ReadString concatenates text up to the next child start tag or the end tag, leaving
            // the reader on that node; a non-empty result is stored under this element's own path
            // key.
            string vSummary = AXmlReader.ReadString().Trim();
            if (vSummary!="" ) {
              // Hashtable.Add throws on a duplicate key, so two sibling elements with the same
              // name and text, or text clashing with an attribute key, make LoadXmlFile return
              // false.
              AHashList.Add(vkey.ToLower(), vSummary);
            }
            if (AXmlReader.NodeType==XmlNodeType.EndElement) {
              //** we are at and end element tag
              break;
            }

            bool vmorenodes = true;
            while (vmorenodes) {
              // Each child returns true while more siblings may follow and false once it reaches
              // the parent's end tag, which ends this inner loop.
              if (ParseXmlTextReader(AXmlReader, AHashList, vkey)) {
                AXmlReader.Read();
              }
              else {
                vmorenodes = false;
              }
            }
          }
        break;

        case XmlNodeType.Text :
          // Value leaves the reader on this text node, so the caller's Read reaches the next tag.
          string vValue=AXmlReader.Value.Trim();
          if (vValue!="") {
             // Text reached directly is stored under the parent prefix, not under this node's
             // name.
             AHashList.Add(APrefix.ToLower(), vValue);
          }
          break;
        case XmlNodeType.EndElement :
          vRes = false;
          break;
        case XmlNodeType.Attribute:
          break;
        case XmlNodeType.Whitespace  :
          break;
        case XmlNodeType.SignificantWhitespace:
          break;
      }

      return vRes ;
    }

   //*** second way of reading an XML file - get the attributes and store them in a special hash with a name (EG Node), and then for each subsequent element
  //*** store all attributes for the node under its name
  public struct XMLElementInfo
  {
      /// <summary>
      /// Key is the element name as written; attribute names and text keys inside Attributes are
      /// lower-cased.
      /// </summary>
      public string Key;
      public Hashtable Attributes;
      public List<XMLElementInfo> ElementList; 
  } 

  public static bool LoadXmlFile(string AFilename, ref XMLElementInfo AXMLElementInfo)
  {
      AXMLElementInfo.Key = "";
      // Attributes and ElementList must already be allocated by the caller, otherwise this throws
      // before the file is opened.
      AXMLElementInfo.Attributes.Clear();
      AXMLElementInfo.ElementList.Clear();
      if (File.Exists(AFilename))
      {
          XmlTextReader vXmlReader = new XmlTextReader(AFilename);
          vXmlReader.XmlResolver = null;
          try
          {
              //* read until we find the root.
              while (vXmlReader.Read())
              {
                  if (vXmlReader.NodeType == XmlNodeType.Element) break;
              }
              // If the file has no element, Key takes whatever name the reader is left on.
              AXMLElementInfo.Key = vXmlReader.Name;
              //* parse Root Attributes
              if (vXmlReader.HasAttributes)
              {
                  ParseXmlAttributesNested(vXmlReader, AXMLElementInfo.Attributes);
              }

              //* loop accross all elements
              while (vXmlReader.Read())
              {
                  if (vXmlReader.NodeType == XmlNodeType.Element)
                  {
                      //* we found parse all first level Elements
                      bool vmorenodes = true;
                      while (vmorenodes)
                      {
                          XMLElementInfo vXMLElementInfoNested = new XMLElementInfo();   
                          vXMLElementInfoNested.Attributes = new Hashtable();
                          vXMLElementInfoNested.ElementList = new List<XMLElementInfo>(); 
                          vmorenodes = ParseXmlTextReaderNested(vXmlReader, ref vXMLElementInfoNested);

                          //check if there is something to save (no empty struct)
                          if (vXMLElementInfoNested.Attributes.Count > 0 || vXMLElementInfoNested.ElementList.Count > 0)
                              AXMLElementInfo.ElementList.Add(vXMLElementInfoNested);

                          vXmlReader.Read();
                      }
                  }
              }
              vXmlReader.Close();
              return true;
          }
          catch
          {
              vXmlReader.Close();
              return false;
          }
      }
      else
      {
          return false;
      }
  }

  //***
  private static void ParseXmlAttributesNested(XmlTextReader AXmlReader, Hashtable AHashList)
  {
      for (int vI = 0; vI < AXmlReader.AttributeCount; vI++)
      {
          AXmlReader.MoveToAttribute(vI);
            AHashList.Add(AXmlReader.Name.ToLower(), AXmlReader.Value);
      }
      AXmlReader.MoveToElement();
  }

    //*** make the parse recursive
  private static bool ParseXmlTextReaderNested(XmlTextReader AXmlReader, ref XMLElementInfo AXmlElementInfo)
  {
      if (AXmlReader.NodeType == XmlNodeType.Whitespace) return true;
      // Key is set before checking the node type, so whitespace and end-tag placeholders may carry
      // a name but are discarded later when empty.
      AXmlElementInfo.Key = AXmlReader.Name;
      if (AXmlReader.HasAttributes)
      {
          ParseXmlAttributesNested(AXmlReader, AXmlElementInfo.Attributes);
      }

      if (AXmlReader.IsEmptyElement)
      {
          //** no need to read the nodes
          return true;
      }
      bool vRes = true;
      switch (AXmlReader.NodeType)
      {
          case XmlNodeType.Element:
              // reading element
              while (true)
              {
                  string vSummary = AXmlReader.ReadString().Trim();
                  if (vSummary != "")
                  {
                      // Element text is kept in its own Attributes under the lower-cased element
                      // name, and an attribute with that same name makes Add throw.
                      AXmlElementInfo.Attributes.Add(AXmlElementInfo.Key.ToLower(), vSummary);
                  }
                  if (AXmlReader.NodeType == XmlNodeType.EndElement)
                  {
                      //** we are at and end element tag
                      break;
                  }

                  bool vmorenodes = true;
                  while (vmorenodes)
                  {
                        XMLElementInfo vXMLElementInfoNested = new XMLElementInfo();   
                        vXMLElementInfoNested.Attributes = new Hashtable();
                        vXMLElementInfoNested.ElementList = new List<XMLElementInfo>(); 

                      if (ParseXmlTextReaderNested(AXmlReader, ref vXMLElementInfoNested))
                      {
                          AXmlReader.Read();
                      }
                      else
                      {
                          vmorenodes = false;
                      }
                      //check if there is something to save (no empty struct)
                      if (vXMLElementInfoNested.Attributes.Count > 0 || vXMLElementInfoNested.ElementList.Count > 0)
                          AXmlElementInfo.ElementList.Add(vXMLElementInfoNested);
                  }
              }
              break;

          case XmlNodeType.Text:
              string vValue = AXmlReader.Value.Trim();
              if (vValue != "")
              {
                  AXmlElementInfo.Attributes.Add(AXmlElementInfo.Key.ToLower(), vValue);
              }
              break;
          case XmlNodeType.EndElement:
              vRes = false;
              break;
          case XmlNodeType.Attribute:
              break;
          case XmlNodeType.Whitespace:
              break;
          case XmlNodeType.SignificantWhitespace:
              break;
      }

      return vRes;
  }
}
