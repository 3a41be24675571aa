namespace DRATEREX.CrossPromotion
{
	public enum AboutUsBlockType
	{
		None = 0,
		ConnectWithPandaBlock = 1,
		NewsletterBlock = 2,
		RateUsBlock = 3,
		LearnMoreAboutBlock = 4
	}

	public enum CPModuleType 
	{
		CPNews = 0,
		CPPromo = 1,
		CPAboutUs = 2,
		CPSettings = 3,
		CPMain = 4
	}

	/// <summary>
	/// The numbers are part of what analytics receive, so Hide must stay 1 and Show 2; there is no
	/// zero member, so a default-initialized field holds a value that is neither.
	/// </summary>
	public enum CrossPromotionStatus
	{
		//Do not move the following line above the one that says Hide =1 as it is important that Hide == 1 for Flurry analytics.
		Hide = 1, 
		Show = 2
	}

	/// <summary>
	/// Same numbering as OverlayMode in the deploy runtime settings, 0 full and 1 settings only;
	/// keep the two in step if values are cast between them.
	/// </summary>
	public enum CPOverlayMode
	{
		FullCrossPromotion = 0,
		SettingPageOnly = 1
	}
}
