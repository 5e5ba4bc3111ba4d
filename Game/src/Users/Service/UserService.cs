using UnityEngine;
using Users.Model;

namespace Users.Service
{
	/// <summary>
	/// The user of this device, kept in PlayerPrefs.
	/// </summary>
	public class UserService
	{
		public User Load()
		{
			return new User(PlayerPrefs.GetString("username"), PlayerPrefs.GetInt("score"));
		}

		public void Save(User user)
		{
			PlayerPrefs.SetString("username", user.GetUsername());
			PlayerPrefs.SetInt("score", user.GetScore());
		}
	}
}
