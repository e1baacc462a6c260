/*
 * Creates, once per run, a persistent PunSupportLogger object carrying a SupportLogging component.
 */
using UnityEngine;

public class SupportLogger : MonoBehaviour
{
    public bool LogTrafficStats = true;

    public void Start()
    {
        GameObject logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);

            var supportLogging = logger.AddComponent<SupportLogging>();
            // Copied only at creation; later loggers keep the first setting.
            supportLogging.LogTrafficStats = LogTrafficStats;
        }
    }
}
