// Stand-in for the device's local notification service: records the reminders scheduled and cancelled.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Reminder
	{
		public int Id;
		public string Title;
		public string Text;
		public DateTime When;
	}

	static readonly List<Reminder> scheduled = new List<Reminder>();
	static readonly List<Reminder> cancelled = new List<Reminder>();
	static int nextId = 1;

	public static IReadOnlyList<Reminder> Scheduled => scheduled;
	public static IReadOnlyList<Reminder> Cancelled => cancelled;

	// Returns the reminder's id.
	public static int Schedule(string title, string text, DateTime when)
	{
		var reminder = new Reminder { Id = nextId++, Title = title, Text = text, When = when };
		scheduled.Add(reminder);
		return reminder.Id;
	}

	public static void Cancel(int id)
	{
		var reminder = scheduled.Find(r => r.Id == id);
		if (reminder == null) return;
		scheduled.Remove(reminder);
		cancelled.Add(reminder);
	}

	public static void CancelAll()
	{
		cancelled.AddRange(scheduled);
		scheduled.Clear();
	}
}
