// Stand-in for the code-key server (codekeys_tool.php, mode check_code). It stands in for a licence
// check and always refuses: every code gets the wrong-code answer (error 2).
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
