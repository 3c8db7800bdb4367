/// <summary>
/// Counts elapsed time while running. TimerUpdate raises OnTimeChange with the elapsed time, and
/// OnTimeUp once, when the duration is reached; the timer then stops.
/// </summary>
public class Timer
{
	public GameDefine.OnDelegateEvent OnTimeUp;
	public Void_Float_Delegate OnTimeChange;

	private float duration;
	private float elapsed;
	private bool isRunning;

	public void SetTimerStart (float duration, bool start)
	{
		this.duration = duration;
		elapsed = 0f;
		isRunning = start;
	}

	public void stopTimer ()
	{
		isRunning = false;
	}

	public void TimerUpdate (float deltaTime)
	{
		if (!isRunning) {
			return;
		}
		elapsed += deltaTime;
		if (OnTimeChange != null) {
			OnTimeChange (elapsed);
		}
		if (elapsed >= duration) {
			isRunning = false;
			if (OnTimeUp != null) {
				OnTimeUp ();
			}
		}
	}
}
