/*
 * Measures time since Start or Reset, using a TimeSpan built from the current day of month, hour,
 * minute and second, so the resolution is whole seconds. Stop zeroes the start value.
 */
using System;

public class StopWatchTimer
{
	private TimeSpan startTime = new TimeSpan(0);

	public StopWatchTimer()
	{ }

	public TimeSpan GetElapsed()
	{
		TimeSpan time = new TimeSpan( DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second );
		return time - startTime;
	}

	public void Start()
	{
		startTime = new TimeSpan( DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second );
	}

	public void Reset()
	{
		Start();
	}

	public void Stop()
	{
		startTime = new TimeSpan(0);
	}
}
