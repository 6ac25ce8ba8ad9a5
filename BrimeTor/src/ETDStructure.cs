/// <summary>
/// OutputFile and UploadResult are result records. OutputFile pairs an output path with a numeric
/// code and an error message, and UploadResult pairs a file path with an integer result. Both
/// constructors only copy their arguments into the fields.
/// </summary>
public struct OutputFile
{
	public string OutputFilePath;

	public int Code;

	public string ErrorMsg;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public OutputFile(string filePath, int code, string error)
	{
		OutputFilePath = filePath;
		Code = code;
		ErrorMsg = error;
	}
}
public struct UploadResult
{
	public string FilePath;

	public int Result;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public UploadResult(string filePath, int res)
	{
		FilePath = filePath;
		Result = res;
	}
}
