// An example of the call that the Unity editor's menu makes (the menu is not in the files): cSmfReader turns the
// MIDI file Assets/Editor/MusicDataEditor/Smf/<name>.mid into the chart CSV
// Assets/Resources/MusicData/<name>/<name>.csv. Run from the repo's root, as the editor runs from the project's:
//     dotnet run --project examples/SmfToCsv [name, default sample] [note track, default 0]
public static class Program
{
	public static void Main(string[] args)
	{
		cSmfReader reader = new cSmfReader();
		reader.fn = args.Length > 0 ? args[0] : "sample";
		reader.trk = args.Length > 1 ? int.Parse(args[1]) : 0;
		reader.Execute();
	}
}
