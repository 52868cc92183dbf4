/// <summary>
/// Receives each row CsvBaseLoader has read.
/// </summary>
public delegate void CsvItemHandler<T>(T item);
