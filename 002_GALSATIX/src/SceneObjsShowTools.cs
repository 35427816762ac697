/*
 * Hides this object once match data is available if its track rule or checkpoint index, when
 * non-zero, differs from the current level's path direction or checkpoint effect index. The level
 * values are read once from InGamingControl; a zero field never hides the object.
 */
using UnityEngine;

public class SceneObjsShowTools : MonoBehaviour
{
    public int nTrackRule = 0;
    public int nCheckPointIndex = 0;

    private int nCurrentTrackRule = -1;
    private int nCurrentCheckPointIndex = -1;
    private bool bLoadData = false;
    void Update()
    {
        if (gameObject.activeInHierarchy == false)
            return;
        // Retries every frame until InGamingControl exists.
        if (false == bLoadData)
        {
            InGamingControl animControl = ControlManager.GetControl<InGamingControl>();
            if( animControl != null)
            {
                nCurrentTrackRule = (int)animControl._initMatch.levelInfoData._ePathDirection;
                nCurrentCheckPointIndex = animControl._initMatch.levelInfoData._nCheckPointFXIndex;
                bLoadData = true;
            }
        }

        if (bLoadData)
        {


            if (0 != nTrackRule && nTrackRule != nCurrentTrackRule)
            {
                gameObject.SetActive(false);
            }

            if (0 != nCheckPointIndex && nCheckPointIndex != nCurrentCheckPointIndex)
            {
                gameObject.SetActive(false);
            }
        }

    }


    

}
