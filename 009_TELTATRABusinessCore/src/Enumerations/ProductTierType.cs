namespace TELTATRA.BusinessCore.Enumerations
{
	public enum ProductTierType
	{
		None = 0,
		Standard,       // TELTATRA Standard Tier
		Interactive,    // TELTATRA Interactive Tier
		Advanced,        // TELTATRA Advanced Tier
		Aquaculture	// TELTATRA Aquaculture Tier
	}
}
