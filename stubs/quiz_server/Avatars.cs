// Stand-in for the game's server: the avatar of a player (quiz_user.php get_avatar, set_avatar,
// set_avatar_photo), kept in the User fields avatar, avatar_modus and avatar_photo.
public partial class QuizServer
{
	partial void Avatars(Request r, ref string answer)
	{
		if (r.script != "/scripts/quiz_user.php") return;
		if (r.mode != "get_avatar" && r.mode != "set_avatar" && r.mode != "set_avatar_photo") return;
		User u = Login(r);
		if (u == null)
		{
			answer = Reply("ok", 0);
			return;
		}
		if (r.mode == "set_avatar") u.avatar = r["new_avatar"];
		if (r.mode == "set_avatar_photo") u.avatar_photo = r["new_avatar_photo"];
		if (r.mode != "get_avatar") int.TryParse(r["avatar_modus"], out u.avatar_modus);
		answer = Reply("ok", 1, "avatar_string", u.avatar, "avatar_modus", u.avatar_modus, "avatar_photo", u.avatar_photo);
	}
}
