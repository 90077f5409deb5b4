// Stand-in for the sign-in and cloud-save service SDK's request result (MelmeZoResult): whether a
// request could be made. The outcome of a made request is MelmeZo.GetLastStatusCode().
public class MelmeZoResult
{
	public bool IsFailure { get; private set; }

	public bool IsSuccess { get { return !IsFailure; } }

	internal MelmeZoResult(bool isFailure)
	{
		IsFailure = isFailure;
	}
}
