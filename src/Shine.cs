/// <summary>
/// Six highlightable interface targets, valued 0 to 5 in declaration order.
/// </summary>
public enum Shine
{
    MinionBtn, UpgradesBtn, DressingRoomBtn, BoxIndicator, WelcomeBundleBadge, MessageUs
}
