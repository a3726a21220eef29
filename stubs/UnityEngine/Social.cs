// Stand-in for Unity's Social API (sign-in): authenticating always succeeds and the local user is the machine's user.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();

		public class LocalUser
		{
			public string userName { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				userName = Environment.UserName;
				callback(true);
			}
		}
	}
}
