/*
 * On start, the first run only sets the story-movie flag; every later run calls Reactive on the
 * entry controller instead.
 */
using UnityEngine;

namespace SYTENEX.Entry
{
    public class EnableMenuPanel : MonoBehaviour
    {
        void Start()
        {
            if(!Data.DataManager.Instance.PlayerSettingManager.HasShowStoryMovie)
            {
                Data.DataManager.Instance.PlayerSettingManager.HasShowStoryMovie = true;
            }
            else
            {
                EntryController.Instance.Reactive();
            }
        }
    } 
}
