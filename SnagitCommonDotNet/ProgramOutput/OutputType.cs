namespace SnagitCommonDotNet.ProgramOutput
{
	// These values (currently) represent a mutually exclusive output type.
	public enum OutputType
	{
		Image,
		AnimatedGIF,
		Video,
		ImageAndVideo 
	}
}
