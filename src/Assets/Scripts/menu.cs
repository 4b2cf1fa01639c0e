using UnityEngine;

public class menu : MonoBehaviour
{
    public static bool fMute = true; // música solo mientras es true

    // botón play del menú: empieza una partida
    public void Play()
    {
        if (mainPlayer.MyPlayer == null)
        {
            return;
        }

        mainPlayer.MyPlayer.ResetPlayer();
    }
}
