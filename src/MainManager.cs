/// <summary>
/// Holds the rewarded-video ads behaviour; it is null when the scene has none.
/// </summary>
public class MainManager : Singleton<MainManager>
{
    public SuperSonicBehaviour TheSuperSonicBehaviour;
}
