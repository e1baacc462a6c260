// Stand-in for the device's local notification service: there is no device here to show a reminder, so
// scheduling one only gives it an id.
using System;

public static class LocalNotifications
{
	static int nextId = 1;

	// Returns the reminder's id.
	public static int Schedule(string title, string text, DateTime when) { return nextId++; }

	public static void CancelAll() { }
}
