/// <summary>
/// Jelly variant that marks itself main, enabling catch sound.
/// </summary>
public class gelatinaMain : gelatina
{
    private void Awake()
    {
      this.isMain = true;
    }
}
