/*
 * Holds an input file path, its password and a Location list.
 */
using System.Collections.Generic;

public class InputFile
{
	public string InputFilePath;

	public string Password;

	public List<Location> ListLocation;
}
