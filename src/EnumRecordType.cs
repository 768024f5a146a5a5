/// <summary>
/// Kinds of record value: whole number, decimal number, time or distance.
/// </summary>
public enum EnumRecordType { Int, Float, Time, Distance }
