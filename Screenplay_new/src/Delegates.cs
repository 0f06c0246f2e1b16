namespace Screenplay_new{
	/// <summary>
	/// Events of the script editor and the timeline, handled by the main frame.
	/// </summary>
	public delegate void AudioCreation();
	public delegate void SceneCreation();
	public delegate void SceneSelection();
	public delegate void SceneSelection1();
	public delegate void SceneDeletion();
	public delegate void SceneRenaming();
	public delegate void ScritPrinting();
	public delegate void SceneMoving();
}
namespace Screenplay_new.Timeline{
	public delegate void SceneSelection();
	public delegate void ScenePlaying();
	public delegate void SceneStopping();
}
