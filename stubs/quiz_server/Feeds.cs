// Stand-in for the news feed (the plain RSS that agui names, /de_1/fussball/rss.xml) and for the game's
// chat script (quiz_chat.php): the messages of all players, kept in memory.
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

public partial class QuizServer
{
	/// <summary>The feed's news, newest first: each its title and the text under it.</summary>
	public readonly List<string[]> news = new List<string[]>
	{
		new[] { "Pokal: Aufsteiger wirft den Meister raus", "Im Elfmeterschießen entschieden." },
		new[] { "Nationalelf: drei Neue im Kader", "Der Bundestrainer setzt auf junge Spieler." },
		new[] { "Transfer: Stürmer wechselt nach England", "Die Ablöse ist die höchste des Sommers." },
	};

	/// <summary>The chat: name and text of each message, oldest first.</summary>
	readonly List<string[]> chat = new List<string[]>();
	const int chat_recent = 10;

	partial void Feeds(Request r, ref string answer)
	{
		if (r.script == "/de_1/fussball/rss.xml") answer = Rss();

		if (r.script == "/scripts/quiz_chat.php" && (r.mode == "send" || r.mode == "list"))
		{
			User u = Login(r);
			if (u == null)
			{
				answer = Reply("ok", 0);
				return;
			}
			if (r.mode == "send" && r["text"].Trim() != string.Empty) chat.Add(new[] { u.name, r["text"].Trim() });
			answer = ChatList();
		}
	}

	string Rss()
	{
		StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<rss version=\"2.0\"><channel><title>Fussball</title><link>http://www.newsfeed.example/de_1/fussball/</link><description>Fussball-Nachrichten</description>\n");
		for (int i = 0; i < news.Count; i++)
		{
			sb.Append("<item><title>").Append(SecurityElement.Escape(news[i][0])).Append("</title><link>http://www.newsfeed.example/de_1/fussball/").Append(i + 1)
				.Append(".html</link><description>").Append(SecurityElement.Escape(news[i][1])).Append("</description></item>\n");
		}
		return sb.Append("</channel></rss>\n").ToString();
	}

	/// <summary>The last chat_recent messages, oldest first; names and texts escaped (no '&amp;' or '=').</summary>
	string ChatList()
	{
		int von = Math.Max(0, chat.Count - chat_recent);
		List<object> pairs = new List<object> { "ok", 1, "anz", chat.Count - von };
		for (int i = von; i < chat.Count; i++)
		{
			pairs.Add("name_" + (i - von));
			pairs.Add(Uri.EscapeDataString(chat[i][0]));
			pairs.Add("text_" + (i - von));
			pairs.Add(Uri.EscapeDataString(chat[i][1]));
		}
		return Reply(pairs.ToArray());
	}
}
