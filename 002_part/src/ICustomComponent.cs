/// <summary>
/// A UI piece that finds its widgets through a UIComponents on its GameObject (CustomComponent).
/// </summary>
public interface ICustomComponent
{
    CustomComponent Initialize();
    void Clean();
    void Unload();
}
