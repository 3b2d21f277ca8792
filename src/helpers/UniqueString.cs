/*
 * Hands out GUID strings not issued before. It keeps every issued string in a list persisted
 * through ES2, so uniqueness carries across sessions.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace helpers
{
  public static class UniqueString
  {
    static List<string> _usedStrings;
    /// <summary>
    /// Loads lazily on first access; if nothing is stored yet, it creates and saves an empty list.
    /// </summary>
    public static List<string> UsedStrings
    {
      get{
        if (_usedStrings == null) 
        {
          if (ES2.Exists ("staticClassUniqueString")) 
          {
            _usedStrings = ES2.LoadList<string> ("staticClassUniqueString");
          } else 
          {
            _usedStrings = new List<string> ();
            ES2.Save (_usedStrings, "staticClassUniqueString");
          }
        }
        return _usedStrings;

      }
    }

    public static string NextString()
    {
      string str = "I null";
      do
      {
        str = Guid.NewGuid().ToString();
      } while (UsedStrings.Contains(str));

      // The whole list is saved after every call and grows by one entry each time.
      UsedStrings.Add (str);
      ES2.Save (UsedStrings, "staticClassUniqueString");
      return str;
    }
  }
}
