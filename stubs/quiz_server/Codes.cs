// Stand-in for the code-key server (codekeys_tool.php, mode check_code): it checks a licence code
// against the keys it holds. It holds none, so every code is refused with the wrong-code answer
// (error 2); a success answer would be "ok=1".
public partial class QuizServer
{
	partial void Codes(Request r, ref string answer)
	{
		if (r.script == "/scripts/codekeys_tool.php" && r.mode == "check_code")
		{
			answer = Reply("ok", 0, "error", 2);
		}
	}
}
