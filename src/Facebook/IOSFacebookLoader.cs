namespace Facebook
{
	/// <summary>
	/// Defines a IOSFacebookLoader script to extend FB.CompiledFacebookLoader and
	/// overrides the fb property to return the IOSFacebook component
	/// </summary>
	public class IOSFacebookLoader : FB.CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get
			{
				// Looked up through FBComponentFactory on each access; this loader keeps no
				// reference.
				return FBComponentFactory.GetComponent<IOSFacebook>();
			}
		}
	}
}
