// Stand-in for the game's server: accounts (quiz_login.php, the password change of quiz_user.php).
// The code of a forgotten password is "mailed" by printing the mail, as a mail server stand-in.
using System;

public partial class QuizServer
{
	public partial class User
	{
		public string code = string.Empty;
	}

	readonly Random code_chance = new Random();

	partial void Accounts(Request r, ref string answer)
	{
		if (r.script == "/scripts/quiz_login.php")
		{
			User u = ByName(r["user"]);
			switch (r.mode)
			{
				case "login":
					u = Login(r);
					answer = u == null ? Reply("ok", 0) : Reply("ok", 1, "user_id", u.id);
					break;
				case "register":
					if (u != null || r["user"] == string.Empty)
					{
						answer = Reply("ok", 0, "error", "name_taken");
						break;
					}
					u = new User { id = users.Count + 1, name = r["user"], pass = r["pass"], mail = r["mail"], birth_year = r["birth"], gender = r["gender"] };
					users.Add(u);
					answer = Reply("ok", 1, "user_id", u.id);
					break;
				case "forgot_pass":
					if (u == null || u.mail == string.Empty || !string.Equals(u.mail, r["from"], StringComparison.OrdinalIgnoreCase))
					{
						answer = Reply("ok", 0);
						break;
					}
					u.code = code_chance.Next(10000000, 100000000).ToString();
					Out.WriteLine("MAIL to " + u.mail + ": your code is " + u.code);
					answer = Reply("ok", 1);
					break;
				case "verify_code":
					answer = Reply("ok", u != null && u.code != string.Empty && u.code == r["code"] ? 1 : 0);
					break;
				case "set_new_pass":
					if (u == null || u.code == string.Empty || u.code != r["code"])
					{
						answer = Reply("ok", 0);
						break;
					}
					u.pass = r["new_pass"];
					u.code = string.Empty;
					answer = Reply("ok", 1, "user_id", u.id);
					break;
			}
		}

		if (r.script == "/scripts/quiz_user.php" && r.mode == "set_pass")
		{
			User u = Login(r);
			if (u != null) u.pass = r["new_pass"];
			answer = Reply("ok", u != null ? 1 : 0);
		}
	}
}
