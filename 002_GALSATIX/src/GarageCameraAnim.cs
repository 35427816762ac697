/*
 * Moves the garage camera between named positions around the car by playing iTween paths through
 * iTweenManager. mLastPosStringDes holds the camera's current position name, such as Init, Wheel
 * or Tail. PlaySwitchingCamera maps a facade slot to a position and plays the path that joins the
 * old and new positions, while the Switching methods use that same name to pick paths to or from
 * the performance and default views. Every tween blocks touch input with stop-touch layer 1000
 * until its completion callback, and moves SingletonManagers.BeforeInGameCame for 0.75 seconds on
 * a linear ease while looking at the car centre.
 */
using System;
using UnityEngine;

public class GarageCameraAnim : Singleton<GarageCameraAnim>
{
    /// <summary>
    /// Called with the path name when a tween started by PlaySwitchingCamera finishes; the
    /// Switching methods take their own per-call action instead.
    /// </summary>
    public Action<string> finishAction;

    //車行畫面位置判斷使用

    public bool IsInPerStata = false;
    /// <summary>
    /// The current camera position name; only PlaySwitchingCamera updates it and Init resets it to
    /// Init, while the other Switching methods read it to choose a path but leave it unchanged.
    /// </summary>
    private string mLastPosStringDes = "Init";

    public void Init()
    {
        mLastPosStringDes = "Init";
    }

    //Type1
    public void PlaySwitchingCamera(bool isReturnFromSub, EEquipFacade_Slot slotType)
    {
        CAppLogPrint.InfoFormat("相机切换动画 "+ slotType.ToString());
        // Stays empty for a slot not listed below, so no path matches, nothing plays, and the
        // stored position name becomes empty.
        string newCameraPath = string.Empty;

        if (isReturnFromSub)
        {
            newCameraPath = "Init";
        }
        else
        {
            switch (slotType)
            {
                case EEquipFacade_Slot.EFacadeSlot_BodyKit:
                    newCameraPath = "Surrounding";
                    break;
                case EEquipFacade_Slot.EFacadeSlot_AirInlet:
                    newCameraPath = "Inlet";
                    break;
                case EEquipFacade_Slot.EFacadeSlot_Empennage:
                    newCameraPath = "Tail";
                    break;
                case EEquipFacade_Slot.EFacadeSlot_WheelHub:
                    newCameraPath = "Wheel";
                    break;
                case EEquipFacade_Slot.EFacadeSlot_CarFrontPanel:
                    newCameraPath = "FrontPanel";
                    break;
            }
        }
        if (newCameraPath == mLastPosStringDes)
            return;

        // Each path name has the form From_To. Example: moving from Init to Tail finds Init_Tail
        // and plays it forward, and moving from Wheel to Inlet finds Inlet_Wheel and plays it
        // reversed.
        for (int i = 0; i < PathName.Length; ++i)
        {
            string path = PathName[i];
            string[] arr = ExtendString.SplitByChar(path, '_');

            bool play = false;
            bool isReverse = false;
            if (newCameraPath == arr[0] && mLastPosStringDes == arr[1])
            {
                isReverse = true;
                play = true;
            }
            else if (newCameraPath == arr[1] && mLastPosStringDes == arr[0])
            {
                isReverse = false;
                play = true;
            }

            if (play == true)
            {
                Vector3 lookAtPos = CarManager.Instance.GetCarCenterPosition();
                // Input stays blocked until the callback below sees this path finish; if no pair
                // matches, nothing is blocked and the camera stays put, yet the new position name
                // is still stored.
                UIStopTouchLayer.AddStopTouchLayer(1000);
                iTweenManager.Instance.MoveToAlongPath(
                       SingletonManagers.BeforeInGameCame.gameObject, path, isReverse,
                       0.75f, iTween.EaseType.linear, lookAtPos, "none", true, true, (string itpName) =>
                       {
                           // Acts only when the finished tween carries this path's name.
                           if (itpName == path)
                           {
                               if (finishAction != null)
                               {
                                   finishAction(path);
                               }
                               UIStopTouchLayer.RemoveStopTouchLayer(1000);
                           }
                       }
                       );
                break;
            }
        }
        // Stored as soon as the tween starts, not when it completes.
        mLastPosStringDes = newCameraPath;
    }

    //過去比對各區域的相機位置來判斷要使用哪一個動畫"Type2"
    private static string[] PathName = { "Init_Surrounding", "Init_Inlet", "Init_Tail", "Init_Wheel", "Init_FrontPanel",
                                          "Surrounding_Inlet", "Surrounding_Tail", "Surrounding_Wheel", "Surrounding_FrontPanel", 
                                          "Inlet_Tail", "Inlet_Wheel", "Inlet_FrontPanel",     
                                          "Tail_Wheel", "Tail_FrontPanel",     
                                          "Wheel_FrontPanel"
                                        };

    /// <summary>
    /// Paths between the performance view and each position. Index 0 serves only the Init position,
    /// and SwitchingPerToSlot uses indexes 1 to 5 in the slot order BodyKit, AirInlet, Empennage,
    /// WheelHub, CarFrontPanel.
    /// </summary>
    private static string[] PathBetweenAppAndPer = {"Per_Init", "Per_Surrounding", "Per_Inlet", "Per_Tail", "Per_Wheel", "Per_FrontPanel"};
    /// <summary>
    /// Paths between the default view and each slot position, read by SwitchingSlotToInit.
    /// </summary>
    private static string[] PathSlotToInit = { "Def_Surrounding", "Def_Inlet", "Def_Tail", "Def_Wheel", "Def_FrontPanel" };

    public void SwitchingBetweenAppAndPer(bool toPer, Action action = null)
    {
        string path = string.Empty;
        bool isReverse = false;
        // When toPer is set the path plays reversed; for example, at Wheel it plays Per_Wheel
        // backwards. A name with no Per_ path, such as an empty one, plays nothing and action is
        // never called.
        if (mLastPosStringDes == "Init")
        {
            path = "Per_Init";
            isReverse = toPer;
        }
        else
        {
            for (int i = 1; i < PathBetweenAppAndPer.Length; i++)
            {
                if (PathBetweenAppAndPer[i] == ("Per_" + mLastPosStringDes))
                {
                    path = PathBetweenAppAndPer[i];
                    isReverse = toPer;
                    break;
                }
            }
        }

        if (path.Length > 0)
        {
            PlayiTween(path, isReverse, action);
        }
    }

    public void SwitchingPerToSlot(EEquipFacade_Slot slotType, Action action = null)
    {
        string path = string.Empty;
        bool isReverse = false;

        // These paths always play forward; an unlisted slot leaves the path empty, so nothing
        // plays and action is not called.
        switch (slotType)
        {
            case EEquipFacade_Slot.EFacadeSlot_BodyKit:
                path = PathBetweenAppAndPer[1];
                break;
            case EEquipFacade_Slot.EFacadeSlot_AirInlet:
                path = PathBetweenAppAndPer[2];
                break;
            case EEquipFacade_Slot.EFacadeSlot_Empennage:
                path = PathBetweenAppAndPer[3];
                break;
            case EEquipFacade_Slot.EFacadeSlot_WheelHub:
                path = PathBetweenAppAndPer[4];
                break;
            case EEquipFacade_Slot.EFacadeSlot_CarFrontPanel:
                path = PathBetweenAppAndPer[5];
                break;
        }

        if (path.Length > 0)
        {
            PlayiTween(path, isReverse, action);
        }
    }

    //初始画面到性能画面
    public void SwitchingInitToPerformace(bool isReverse, Action action = null)
    {
        PlayiTween("Def_Per", isReverse, action);
    }

    public void SwitchingSlotToInit(Action action = null)
    {
        string path = string.Empty;
        bool isReverse = false;

        // From Init this uses the Surrounding path; otherwise it uses Def_ plus the current
        // position, and it plays reversed in both cases.
        if (mLastPosStringDes == "Init")
        {
            path = "Def_Surrounding";
            isReverse = true;
        }
        else
        {
            for (int i = 0; i < PathSlotToInit.Length; i++)
            {
                if (PathSlotToInit[i] == ("Def_" + mLastPosStringDes))
                {
                    path = PathSlotToInit[i];
                    isReverse = true;
                    break;
                }
            }
        }

        if (path.Length > 0)
        {
            PlayiTween(path, isReverse, action);
        }
    }

    public void PlayiTween(string pathName, bool isReverse, Action action)
    {
        // The look target is captured once here and reused when the final pose is set.
        Vector3 lookAtPos = CarManager.Instance.GetCarCenterPosition();
        UIStopTouchLayer.AddStopTouchLayer(1000);
        iTweenManager.Instance.MoveToAlongPath(
               SingletonManagers.BeforeInGameCame.gameObject, pathName, isReverse,
               0.75f, iTween.EaseType.linear, lookAtPos, "none", true, true, (string itpName) =>
               {
                   if (itpName == pathName)
                   {
                       // After the tween, the camera is placed exactly on the path's end node and
                       // re-aimed at the car centre, so its final pose comes straight from the
                       // path nodes.
                       Vector3[] paths = iTweenPath.GetPath(pathName);
                       Vector3 finalVec3;
                       if (!isReverse) //若是反向播放 位置就是路径的第一个点
                       {
                           finalVec3 = paths[paths.Length - 1];
                       }
                       else
                       {
                           finalVec3 = paths[0];
                       }

                       if (SingletonManagers.BeforeInGameCame != null)
                       {
                           SingletonManagers.BeforeInGameCame.transform.position = finalVec3;
                           SingletonManagers.BeforeInGameCame.transform.LookAt(lookAtPos);
                       }

                       if (action != null)
                       {
                           action();
                       }
                       UIStopTouchLayer.RemoveStopTouchLayer(1000);
                   }
               }
               );
    }
}
