/// <summary>
/// The credit sprites of the last level: borders that move in without revealing the art again.
/// Its own instance, so TargetArtBordersScript.instance stays the level's borders.
/// </summary>
public class CreditsScript : TargetArtBordersScript
{
	public static new CreditsScript instance;

	protected override void Awake()
	{
		instance = this;
		borders = GetComponentsInChildren<BorderSpriteScript>();
	}

	public override void AnimateBordersOnLevelFinish()
	{
		MoveBordersToTargets();
	}
}
