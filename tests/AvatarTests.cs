/*
 * Drives the avatar editor through Player sessions against a QuizServer on a free port, and also
 * checks the c_avatar class directly. xUnit builds a new class instance for each test, so every
 * test gets its own server, which Dispose stops afterwards. Editor logs a player in and opens
 * Settings, then Avatar. My reads one field of the my_avatar object held by quiz_main through
 * reflection, so the asserts see the model behind the screen as well as the screen itself.
 */
using System;
using Xunit;

public class AvatarTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	Player Editor(string name)
	{
		Player p = Player.LoggedIn(server.Port, name);
		p.Tap("Settings");
		p.Tap("Avatar");
		return p;
	}

	static object My(Player p, string field)
	{
		object a = p.Get("quiz_main", "my_avatar");
		return a.GetType().GetField(field).GetValue(a);
	}

	[Fact]
	public void Editor_steps_parts_with_wrapping_saves_a_random_avatar_and_cancel_keeps_it()
	{
		// Two steps back from eyes 1 wrap to 13, and one step forward wraps to 0, so the eyes run
		// from 0 to 13. The head instead wraps from 1 back to 15 and skips 0.
		Player p = Editor("anna01");
		Assert.Contains("image avatar/eyes-1 140,90,200,200", p.Screen());
		p.Tap("Eyes");
		p.Tap("<");
		p.Tap("<");
		Assert.Equal(13, My(p, "aktEyes"));
		p.Tap(">");
		Assert.Equal(0, My(p, "aktEyes"));
		p.Tap("Head");
		p.Tap("<");
		Assert.Contains("image avatar/head-15 140,90,200,200", p.Screen());
		p.Tap(">");
		Assert.Equal(1, My(p, "aktHead"));

		p.Tap("Random");
		string saved = (string)My(p, "avatar_string");
		p.Tap("OK");
		Assert.Contains("Your avatar has been saved.", p.Screen());
		p.Tap("Avatar");
		Assert.Equal(saved, My(p, "avatar_string"));
		// Characters 10 and 11 are the sixth two-digit part, which is the head. int.Parse drops
		// the leading zero, so "07" matches the image name head-7.
		Assert.Contains("image avatar/head-" + int.Parse(saved.Substring(10, 2)) + " 140,90,200,200", p.Screen());

		// A random avatar that is left with Cancel must not replace the saved string.
		p.Tap("Random");
		p.Tap("Cancel");
		p.Tap("Avatar");
		Assert.Equal(saved, My(p, "avatar_string"));
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Photo_steps_both_ways_with_wrapping_is_stored_and_create_opens_the_editor()
	{
		Player p = Editor("bert01");
		p.Tap("Avatar photo");
		Assert.Contains("image avatar_intern/schwein_darts 115,130,250,250", p.Screen());
		p.Tap("<");
		Assert.Contains("image avatar_intern/Flag Bulgarien ", p.Screen());
		p.Tap(">");
		p.Tap(">");
		Assert.Contains("image avatar_intern/schwein_phrase ", p.Screen());
		// After one step back and two forward, two steps back return to the photo shown after the
		// first step back, and OK stores that photo as avatar_photo.
		p.Tap("<");
		p.Tap("<");
		p.Tap("OK");
		p.Tap("Avatar");
		Assert.Equal("Flag Bulgarien", p.Call("network", "Get_Data", "avatar_photo="));
		Assert.Contains("image avatar/head-1 140,90,200,200", p.Screen());
		Assert.DoesNotContain("avatar_intern", p.Screen());

		// Create avatar leaves photo mode. After a head step and OK, the stored avatar_modus is
		// "0".
		p.Tap("Avatar photo");
		p.Tap("Create avatar");
		p.Tap("Head");
		p.Tap(">");
		Assert.Contains("image avatar/head-2 140,90,200,200", p.Screen());
		p.Tap("OK");
		p.Tap("Avatar");
		Assert.Equal("0", p.Call("network", "Get_Data", "avatar_modus="));
		Assert.Contains("image avatar/head-2 140,90,200,200", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Load_photo_loads_the_picture_at_the_url_into_the_avatar()
	{
		Player p = new Player(server.Port);
		// "quiz_main+c_avatar" is the reflection name of the nested c_avatar. The 0.3 s wait gives
		// the load from the file URL time to finish before photo is read.
		object a = Activator.CreateInstance(p.Class("quiz_main+c_avatar"));
		a.GetType().GetField("photo_url").SetValue(a, "file://" + Player.Root + "/Assets/Resources/avatar_intern/Goalie.png");
		a.GetType().GetMethod("Load_Photo").Invoke(a, null);
		p.Wait(0.3f);
		Assert.NotNull(a.GetType().GetField("photo").GetValue(a));
	}

	[Fact]
	public void Avatar_string_holds_nine_two_digit_parts_and_the_head_is_never_0()
	{
		quiz_main.c_avatar a = new quiz_main.c_avatar();
		a.Init();
		Assert.Equal(1, a.aktHead);
		a.aktEyes = 13;
		a.aktHat = 12;
		a.aktHead = 15;
		a.aktMouth = 10;
		a.aktNose = 9;
		a.Make_String();
		// The parts follow the order of the assert below: ears, eyes, glasses, hair, hat, head,
		// moustache, mouth, nose. So head 15 sits at characters 10 and 11, and eyes 13 at
		// characters 2 and 3.
		Assert.Equal("001300001215001009", a.avatar_string);

		quiz_main.c_avatar b = new quiz_main.c_avatar();
		b.Init();
		b.avatar_string = a.avatar_string;
		b.Make();
		Assert.Equal(new[] { 0, 13, 0, 0, 12, 15, 0, 10, 9 }, new[] { b.aktEars, b.aktEyes, b.aktGlasses, b.aktHair, b.aktHat, b.aktHead, b.aktMoustache, b.aktMouth, b.aktNose });

		// 200 draws of Zufall give the head many chances to come out as 0 or above maxHead.
		for (int i = 0; i < 200; i++)
		{
			b.Zufall();
			Assert.InRange(b.aktHead, 1, b.maxHead);
		}
	}
}
