// Stands in for the share SDK (UniShare, OpenPlatformBase, SinaWeibo). Nothing is ever authorised:
// every share or authorisation is answered at once with a Cancel result.
public class UniShare
{
	public enum ReturnType { Success, Failed, Cancel, OauthInvalid }

	public class ResponseResult
	{
		public ReturnType returnType;
		public string description;
	}
}

public abstract class OpenPlatformBase
{
	public delegate void CallBack(UniShare.ResponseResult result);
	public delegate void OauthCallBack();

	public string callbackUrl;
	public string appKey;
	public string appSecret;

	public event CallBack OnCallBack;
	public event OauthCallBack OnOauthCallBack;

	bool answering;

	// the user never grants access: the answer is Cancel (a request made while answering, as the
	// game's re-authorise on Cancel, gets no second answer, so the two don't loop)
	protected void AnswerCancel(string description)
	{
		if (answering || OnCallBack == null) return;
		answering = true;
		try { OnCallBack(new UniShare.ResponseResult { returnType = UniShare.ReturnType.Cancel, description = description }); }
		finally { answering = false; }
	}
}

public class SinaWeibo : OpenPlatformBase
{
	public static readonly SinaWeibo instance = new SinaWeibo();

	public void ShareWithImage(string text, byte[] image) { AnswerCancel("share cancelled"); }
	public void Authorize() { AnswerCancel("authorisation cancelled"); }
	public void Logout() {}
}
