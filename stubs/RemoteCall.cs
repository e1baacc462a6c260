// Shared by the UNET and PUN stand-ins (no Unity type): calls a remote-call method of a behaviour by name.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

internal static class RemoteCall
{
	// Calls the method `name` marked with `marker` on target (private and inherited ones too) with args, plus
	// `extra` when the method takes one more parameter of its type. False when target has no such method.
	internal static bool Invoke(object target, string name, Type marker, object[] args, object extra = null)
	{
		args = args ?? new object[0];
		for (Type t = target.GetType(); t != null; t = t.BaseType)
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name || !m.IsDefined(marker, true)) continue;
				var ps = m.GetParameters();
				object[] call = args;
				if (extra != null && ps.Length == args.Length + 1 && ps[args.Length].ParameterType.IsInstanceOfType(extra))
				{
					call = new object[ps.Length];
					args.CopyTo(call, 0);
					call[args.Length] = extra;
				}
				else if (ps.Length != args.Length) continue;
				try { m.Invoke(target, call); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return true;
			}
		return false;
	}
}
