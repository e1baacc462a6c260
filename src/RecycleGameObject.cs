using UnityEngine;

/// <summary>
/// Marks a prefab as pooled by ObjectPool. Restart brings an instance back into play, Shutdown
/// hides it for reuse; both pass the call on to the object's IRecyle components.
/// </summary>
public class RecycleGameObject : MonoBehaviour
{
    public void Restart()
    {
        // Activated first, so the components have woken up before they reset.
        gameObject.SetActive(true);
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            IRecyle recyle = component as IRecyle;
            if (recyle != null)
            {
                recyle.Restart();
            }
        }
    }

    public void Shutdown()
    {
        gameObject.SetActive(false);
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            IRecyle recyle = component as IRecyle;
            if (recyle != null)
            {
                recyle.Shutdown();
            }
        }
    }
}
