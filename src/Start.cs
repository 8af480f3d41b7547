internal static class Start
{
	// The Small Basic compiler names the entry point _Main, which C# does not take as one.
	private static void Main()
	{
		_SmallBasicProgram._Main();
	}
}
