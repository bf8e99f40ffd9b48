// Stand-in for the ad servers: the game's ad_server.php names an image under ads/ and a click URL, in
// turn; the DoubleClick path answers a small HTML snippet for the ad size and order number it was sent.
using System.IO;
using System.Text.RegularExpressions;

public partial class QuizServer
{
	int next_ad;

	/// <summary>The next of the banner images under ads/, in turn; null when there is none.</summary>
	string NextAd()
	{
		string[] images = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "ads"), "banner_*.png");
		System.Array.Sort(images);
		return images.Length == 0 ? null : Path.GetFileName(images[next_ad++ % images.Length]);
	}

	partial void Ads(Request r, ref string answer)
	{
		if (r.script == "/scripts/ad_server.php" && r.mode == "get_ad")
		{
			string image = NextAd();
			answer = image == null ? Reply("ok", 0) : Reply("ok", 1, "ad", image, "click", "http://www.quiz-server.example/offer/" + image);
		}

		Match dc = Regex.Match(r.script, "^/[^/]+/adj/[^;]+;sz=(\\d+)x(\\d+);.*ord=(\\d+)");
		if (dc.Success)
		{
			answer = "<a href='http://www.quiz-server.example/offer/" + dc.Groups[3].Value + "'><img src='http://www.quiz-server.example/scripts/ads/" + NextAd() + "' width='" + dc.Groups[1].Value + "' height='" + dc.Groups[2].Value + "'></a>";
		}
	}
}
