/// <summary>
/// The player. Its prefab, Prefab/Player/Player, is tagged "Player".
/// </summary>
public class Player : ViewBase<Player>
{
}
