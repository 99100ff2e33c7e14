/*
 * Plays the configured UI sound through SoundManager on each click of this object's Button, adding
 * a Button first when none is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class SfxUIButtonPlayer : MonoBehaviour
{
    [SerializeField]
    private SfxUI sfxUi;

    private Button button;

    void Start()
    {
        if (button == null)
        {
            button = GetComponent<Button>();

            if (button == null)
            {
                button = gameObject.AddComponent<Button>();
            }
        }

        button.onClick.AddListener(PlaySfxButtonClick);
    }

    public void PlaySfxButtonClick()
    {
        SoundManager.Instance.PlaySfxUI(sfxUi);
    }
}
