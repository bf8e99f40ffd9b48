/*
 * Checks the first screen: with a server running the login screen is drawn, and without one an
 * error screen offers Retry and Quit. The test without a server keeps one port, so a server
 * started later answers the retried request. Quit and the escape key both end in Application.Quit
 * appearing in the Player log.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void Start_asks_the_server_and_shows_the_login_screen()
	{
		QuizServer server = new QuizServer(Player.FreePort());
		Player p = new Player(server.Port);
		string screen = p.Screen();
		Assert.Contains("label \"Name\"", screen);
		Assert.Contains("label \"Password\"", screen);
		Assert.Contains("label \"Login\"", screen);
		Assert.Contains("label \"Register\"", screen);
		Assert.Contains("label \"Forgot password?\"", screen);
		Assert.Contains("image gui_mobile_mirevik/input 60,230,360,60", screen);
		Assert.Empty(p.Errors);
		server.Stop();
	}

	[Fact]
	public void Without_server_the_error_screen_retries_the_request_and_quits()
	{
		// Nothing listens on this port yet, so the first Player gets the error screen.
		int port = Player.FreePort();
		Player p = new Player(port);
		Assert.Contains("No connection to the server.", p.Screen());

		QuizServer server = new QuizServer(port);
		p.Tap("Retry");
		p.Wait(0.3f);
		Assert.Contains("label \"Login\"", p.Screen());
		server.Stop();

		// The server has been stopped again, so q and r also start on the error screen.
		Player q = new Player(port);
		q.Tap("Quit");
		Assert.Contains("Application.Quit", q.Log);
		Player r = new Player(port);
		r.Do("key escape");
		Assert.Contains("Application.Quit", r.Log);
	}
}
