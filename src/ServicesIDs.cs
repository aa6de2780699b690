/// <summary>
/// Service constants: a store page path, a picture path and the kUseGameCenterReleaseIDS flag, set
/// to false.
/// </summary>
public static class ServicesIDs
{
	public const string kStoreURLPath = "https://play.google.com/store/apps/details?id=com.example.baseballapp";

	public const string kFacebookPictureURLPath = "http://www.baseballapp.example/wp/wp-content/uploads/2014/03/app_facebook_512x512.png";

	public const bool kUseGameCenterReleaseIDS = false;
}
