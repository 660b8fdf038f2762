namespace SnagitCommonDotNet.ProgramOutput
{
	/// <summary>
	/// The built-in "Program" output's manager; the container holds one for the program. No line
	/// here asks anything of it yet.
	/// </summary>
	public class ProgramOutputManager
	{
	}
}
