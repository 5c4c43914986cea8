// The player's nickname, kept in SecurePrefs.
public class NickNameManager {
	public static NickNameManager instance = new NickNameManager();

	public string get() {
		return SecurePrefs.instance.getString("nickname", string.Empty);
	}
}
