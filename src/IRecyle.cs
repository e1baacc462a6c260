/// <summary>
/// Implemented by components of a pooled object that reset themselves when RecycleGameObject
/// takes the object out of its pool (Restart) or puts it back (Shutdown).
/// </summary>
public interface IRecyle
{
    void Restart();
    void Shutdown();
}
