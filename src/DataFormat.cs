using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Describes where one table sits in the binary data, identified by Category and Type. The value -1
/// marks a format that is not yet assigned.
/// </summary>
[Serializable]
public class DataFormat {
    /*
	  * Data가 시작되는 offset.
      * File 바이너리 영역으로 부터 계산됨.
  */
    public int StartOffset = 0;
    /*
	  * Data Table의 개수
      */
    public int Count = 0;
    /*
	  * Data Table의 row 길이
      */
    public int RowSize = 0;
    public int Category = -1;
    public int Type = -1;
    /*
	  * offset을 저장하는 Array List
      */
    public List<int> OffsetSizes = new List<int>();
}

/// <summary>
/// Root element is "DataFormats", with each entry written as a "DataFormat" item inside "Formats".
/// </summary>
[XmlRootAttribute("DataFormats")]
public class DataFormats {
    [XmlArray("Formats"), XmlArrayItem("DataFormat")]
    public List<DataFormat> Formats = new List<DataFormat>();
}
