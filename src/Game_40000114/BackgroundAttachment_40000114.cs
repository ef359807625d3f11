/*
 * During settlement, each frame shows or hides the attachments of one background. Every attachment
 * whose x has reached the water-wave transform's x is turned on if bgId equals the current
 * background index, and off otherwise. Attachments still left of the wave are left as they are.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000114
{
    public class BackgroundAttachment_40000114 : MonoBehaviour
    {

        public int bgId;
        public List<GameObject> attachmentList;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (GameManager_40000114.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                foreach (var m in attachmentList)
                {
                    if (m.transform.localPosition.x >= GameUIManager_40000114.Instance.Trans_WaterWave.localPosition.x)
                    {
                        if (bgId == GameUIManager_40000114.Instance.curBgIndex)
                        {
                            m.SetActive(true);
                        }
                        else
                        {
                            m.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
