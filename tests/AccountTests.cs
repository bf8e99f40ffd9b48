/*
 * Drives the game's screens through a Player client against a fresh QuizServer on a free port, and
 * checks what is drawn, logged or stored in game fields. xUnit builds a new instance of the class
 * for each fact, so every test gets its own server and user list, and Dispose stops that server.
 * The tests cover login, registration over two pages, a password reset through a code the server
 * prints as mail, a password change from the settings, and the private validation rules of
 * quiz_main, which are invoked by reflection.
 */
using System;
using System.IO;
using Xunit;

public class AccountTests : IDisposable
{
	/// <summary>
	/// The server numbers users users.Count + 1, so the first user registered in a test always gets
	/// id 1.
	/// </summary>
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	[Fact]
	public void Login_opens_the_main_menu_a_wrong_password_stays_and_the_name_is_remembered_not_the_password()
	{
		Player.Register(server.Port, "alice1", "secret1", "alice@example.org", "1990");
		Player p = new Player(server.Port);
		p.Login("alice1", "wrong1");
		Assert.Contains("Name or password is wrong.", p.Screen());
		Assert.Contains("label \"Login\"", p.Screen());

		p.Login("alice1", "secret1");
		Assert.Contains("label \"Live duel\"", p.Screen());
		// alice1 is the first user on this fresh server, so its id is 0 + 1 = 1.
		Assert.Equal("1", p.Get("quiz_main", "user_id"));

		p.Tap("Quit");
		Assert.Contains("Application.Quit", p.Log);
		// Init_Login is called directly after Quit, so the login screen is rebuilt in the same
		// process and shows what the game kept: the name as a button, and an empty password field
		// at 75,358,330,44.
		p.Call("quiz_main", "Init_Login", false);
		p.Wait(0.1f);
		Assert.Contains("button \"alice1\"", p.Screen());
		Assert.Contains("button \"\" 75,358,330,44", p.Screen());
	}

	/// <summary>The registration's first page: name, password secret1 and its repetition, then Continue.</summary>
	static void FirstPage(Player p, string name, string repeated)
	{
		p.Tap("Register");
		// The x of 240 is the middle of the 480-wide default screen; each tap focuses the field at
		// that height before Type fills it.
		p.Tap(240, 240);
		p.Type(name);
		p.Tap(240, 360);
		p.Type("secret1");
		p.Tap(240, 480);
		p.Type(repeated);
		p.Tap("Continue");
	}

	[Fact]
	public void Registration_over_two_pages_checks_the_fields_and_refuses_a_taken_name()
	{
		Player.Register(server.Port, "taken1", "secret1");
		Player p = new Player(server.Port);
		// The repeated password differs, but Continue still leads to the second page; the mismatch
		// is only reported when Register is tapped.
		FirstPage(p, "bobby1", "secret2");
		p.Tap(240, 220);
		p.Type("bob@example.org");
		p.Tap(240, 330);
		p.Type("bob@example.org");
		p.Tap(240, 440);
		p.Type("1990");
		p.Tap("Female");
		Assert.Contains("image gui_mobile_mirevik/button_on 250,490,170,60", p.Screen());
		// Key r rebuilds the layout from its file (see AguiTests), so the repeated assertion
		// checks that the chosen gender survives a rebuild.
		p.Tap(240, 220);
		p.Do("key r");
		p.Wait(0.1f);
		Assert.Contains("image gui_mobile_mirevik/button_on 250,490,170,60", p.Screen());
		p.Tap("Register");
		Assert.Contains("The passwords are not the same.", p.Screen());

		// Back leads to the first page with its fields kept, so only the repetition has to be
		// typed again.
		p.Tap("Back");
		p.Tap(240, 480);
		p.Type("secret1");
		p.Tap("Continue");
		p.Tap("Register");
		Assert.Contains("label \"Live duel\"", p.Screen());

		Player q = new Player(server.Port);
		FirstPage(q, "taken1", "secret1");
		q.Tap("Register");
		// The server answers name_taken for an existing name or an empty one, and the game shows
		// it as this text.
		Assert.Contains("This name is taken already.", q.Screen());
	}

	[Fact]
	public void Forgot_password_mails_a_code_and_sets_a_new_password()
	{
		Player.Register(server.Port, "carol1", "secret1", "carol@example.org", "1985");
		StringWriter mail = new StringWriter();
		// Out is replaced before the code is requested so that the printed mail can be read back;
		// the code has eight digits, from 10000000 to 99999999.
		server.Out = mail;
		Player p = new Player(server.Port);
		p.Tap("Forgot password?");
		p.Tap(240, 220);
		p.Type("carol1");
		p.Tap(240, 330);
		p.Type("carol@example.org");
		p.Tap("Mail me a code");
		string code = System.Text.RegularExpressions.Regex.Match(mail.ToString(), "MAIL to carol@example.org: your code is (\\d+)").Groups[1].Value;
		Assert.NotEqual(string.Empty, code);
		Assert.Contains("label \"We have mailed you a code.\"", p.Screen());

		p.Tap(240, 480);
		p.Type("11111111");
		p.Tap("Check code");
		Assert.Contains("The code is wrong.", p.Screen());
		p.Tap(240, 480);
		p.Type(code);
		p.Tap("Check code");
		p.Tap(240, 280);
		p.Type("newpass1");
		p.Tap(240, 400);
		p.Type("newpass1");
		p.Tap("Save");
		Assert.Contains("label \"Live duel\"", p.Screen());

		Player q = new Player(server.Port);
		// After the reset the old password no longer logs in.
		q.Login("carol1", "secret1");
		Assert.Contains("Name or password is wrong.", q.Screen());
	}

	[Fact]
	public void Password_change_from_the_account_settings()
	{
		Player.Register(server.Port, "davey1", "secret1", "davey@example.org", "1975");
		Player p = new Player(server.Port);
		p.Login("davey1", "secret1");
		p.Tap("Settings");
		p.Tap("Account");
		p.Tap("Change password");
		p.Tap(240, 280);
		p.Type("abc");
		p.Tap(240, 400);
		p.Type("abc");
		p.Tap("Save");
		// "abc" has 3 characters, below the minimum of 5.
		Assert.Contains("The password needs 5 to 12 characters.", p.Screen());
		p.Tap(240, 280);
		p.Type("better1");
		p.Tap(240, 400);
		p.Type("better1");
		p.Tap("Save");
		Assert.Contains("Your password has been changed.", p.Screen());
		// After a successful change, quiz_main keeps the new password in input_pass.
		Assert.Equal("better1", p.Get("quiz_main", "input_pass"));

		Player q = new Player(server.Port);
		q.Login("davey1", "better1");
		Assert.Contains("label \"Live duel\"", q.Screen());
	}

	/// <summary>
	/// Looks up a private static method of quiz_main by name, calls it with the one string and
	/// casts the result to bool; it fails if the method has a different name or signature.
	/// </summary>
	static bool Rule(string name, string value)
	{
		return (bool)typeof(quiz_main).GetMethod(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, new object[] { value });
	}

	[Fact]
	public void Rules_for_names_mails_and_birth_years()
	{
		// Umlauts, ß, spaces, hyphens, digits and underscores pass, and so does an empty name; ';'
		// and '@' are refused.
		Assert.True(Rule("Korrekte_Zeichen", "Jörg Maß-1_ä"));
		Assert.True(Rule("Korrekte_Zeichen", ""));
		Assert.False(Rule("Korrekte_Zeichen", "bob;1"));
		Assert.False(Rule("Korrekte_Zeichen", "bob@x"));
		// A mail needs both an '@' and a dot after it: "ab.c" lacks the first, "a@bc" the second.
		Assert.True(Rule("Check_Mail", "a@b.c"));
		Assert.False(Rule("Check_Mail", "ab.c"));
		Assert.False(Rule("Check_Mail", "a@bc"));
		// The accepted birth years run from 1901 to 2099; both neighbours outside the range, and
		// any non-digit, fail.
		Assert.True(Rule("Check_Birth_Year", "1901"));
		Assert.True(Rule("Check_Birth_Year", "2099"));
		Assert.False(Rule("Check_Birth_Year", "1900"));
		Assert.False(Rule("Check_Birth_Year", "2100"));
		Assert.False(Rule("Check_Birth_Year", "19x0"));
	}
}
