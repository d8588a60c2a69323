/*
 * Carries one named reading as three strings (name, value and unit) in a serializable class with
 * sequential layout; each property stores and returns whatever is assigned.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Device
{
  [StructLayout( LayoutKind.Sequential, Pack = 4 )]
  [Serializable()]
  public class DataPoint
  {
    private string _strName;
    /// <summary>
    /// The value is held as text, not a number, so no format or range is enforced here.
    /// </summary>
    private string _strValue;
    private string _strUnit;

    //-----------------------------------------------------------------

    public string Name
    {
      get
      {
        return _strName;
      }
      set
      {
        _strName = value;
      }
    }

    //-----------------------------------------------------------------

    public string Value
    {
      get
      {
        return _strValue;
      }
      set
      {
        _strValue = value;
      }
    }

    //-----------------------------------------------------------------

    public string Unit
    {
      get
      {
        return _strUnit;
      }
      set
      {
        _strUnit = value;
      }
    }
  };
}
