/*
 * Holds one file for an EvvivanForm upload: field name, bytes, file name and MIME type, later
 * passed to WWWForm.AddBinaryData.
 */
using System;

[Serializable]
public class EvvivanBinaryData
{
	public string fieldName;
	
	public byte[] bytes;
	
	public string fileName;
	
	public string mimeType;
	
	public EvvivanBinaryData(string fieldName, byte[] bytes, string fileName, string mimeType)
	{
		this.fieldName = fieldName;
		this.bytes = bytes;
		this.fileName = fileName;
		this.mimeType = mimeType;
	}
}
