/*
 * Moves a pooled bullet and reports its hits. InitData resets the per-shot state and enables
 * movement. Update then either bounces the bullet off the screen edges and flies it straight, or,
 * while a locked target fish is alive and hittable outside settlement, re-aims it each frame along
 * the line from the gun's bullet position to that fish. OnTriggerEnter takes the first valid fish
 * hit and despawns the bullet through DestroyBullet. It sends a hit message to the server for the
 * local player's own bullets, or for robot bullets that this client relays. DestroyBullet spawns a
 * net effect, removes the bullet from its player's bullet dictionary and returns the bullet to the
 * pool.
 */
using DradaVan.Device;
using DradaVan.NetWork;
using System;
using UnityEngine;

namespace  Game_40000114
{
    public class Bullet_40000114 : MonoBehaviour
    {
        Vector3 MoveDirection;
        int _level;
        byte PowerFlag = 0;
        Transform MyTransform;
        bool IsMyBullet;
        ushort BulletID = 0;
        UIPlayerGroup_40000114 PlayerGroup;
        float BulletSpeed = 2f;
        float TempTime = 0f;
        Fish_40000114 FollowTargetFish;
        float MaxDestroyTime = 0f;
        bool ControlValue = false;
        Transform BeginPos;
        bool HasHit = false;

        bool IsCanMove = false;
        bool IsJiQiRen = false;
        byte btProcUserChairID;
        //自动发射shoot等待时间
        private float wait_long = 0;

        private UILabel _gunLevelLabel;

        void Awake()
        {
            MyTransform = transform;
        }

        public void SetGunLevel(int gunLevel)
        {
            if (!_gunLevelLabel)
            {
                // Needs a child named Label_Num with a UILabel; it is found once and cached.
                _gunLevelLabel = transform.Find("Label_Num").GetComponent<UILabel>();
            }
            _gunLevelLabel.text = gunLevel.ToString();
        }

        public void InitData(Fish_40000114 followTarget, UIPlayerGroup_40000114 playerGroup, Vector3 beginPos, bool isMyBullet, ushort bulletID, byte powerFlag, int level, bool JiQiRen, byte ChairID)
        {
            FollowTargetFish = followTarget;
            PlayerGroup = playerGroup;
            IsMyBullet = isMyBullet;
            BulletID = bulletID;
            PowerFlag = powerFlag;
            _level = level;
            MoveDirection = transform.TransformDirection(Vector3.forward);
            MaxDestroyTime = 0;
            HasHit = false;
            ControlValue = false;
            // A transform, not a copied point, so tracking measures from wherever the gun's bullet
            // position is on each frame.
            BeginPos = playerGroup.Trans_BulletPosition;
            // Movement is enabled only here; DestroyBullet clears it, so a reused pooled bullet
            // stays still until InitData runs again.
            IsCanMove = true;
            TempTime = 0.02f;
            wait_long = 0;
            IsJiQiRen = JiQiRen;
            btProcUserChairID = ChairID;
        }
        // Update is called once per frame
        void Update()
        {
            if (!IsCanMove)
            {
                return;
            }
            #region 边缘反射
            // Past the left or right half-width, negating the Y Euler angle mirrors the horizontal
            // part of the flight direction. x is then clamped onto the edge so the same crossing
            // is not handled again next frame.
            if (MyTransform.localPosition.x > GameManager_40000114.Instance.ResolutionWidthHalf || MyTransform.localPosition.x < -GameManager_40000114.Instance.ResolutionWidthHalf)
            {
                MyTransform.localEulerAngles = new Vector3(MyTransform.eulerAngles.x, -MyTransform.eulerAngles.y, 0);
                if (MyTransform.localPosition.x > GameManager_40000114.Instance.ResolutionWidthHalf)
                {
                    MyTransform.localPosition = new Vector3(GameManager_40000114.Instance.ResolutionWidthHalf, MyTransform.localPosition.y, MyTransform.localPosition.z);
                }
                if (MyTransform.localPosition.x < -GameManager_40000114.Instance.ResolutionWidthHalf)
                {
                    MyTransform.localPosition = new Vector3(-GameManager_40000114.Instance.ResolutionWidthHalf, MyTransform.localPosition.y, MyTransform.localPosition.z);
                }
            }
            // The same for top and bottom: negating the X angle flips the vertical part of the
            // direction, and y is clamped to the edge.
            if (MyTransform.localPosition.y > GameManager_40000114.Instance.ResolutionHeightHalf || MyTransform.localPosition.y < -GameManager_40000114.Instance.ResolutionHeightHalf)
            {
                MyTransform.localEulerAngles = new Vector3(-MyTransform.eulerAngles.x, MyTransform.eulerAngles.y, 0);
                if (MyTransform.localPosition.y > GameManager_40000114.Instance.ResolutionHeightHalf)
                {
                    MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, GameManager_40000114.Instance.ResolutionHeightHalf, MyTransform.localPosition.z);
                }
                if (MyTransform.localPosition.y < -GameManager_40000114.Instance.ResolutionHeightHalf)
                {
                    MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, -GameManager_40000114.Instance.ResolutionHeightHalf, MyTransform.localPosition.z);
                }
            }
            #endregion
            //跟踪逻辑
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit && GameManager_40000114.Instance.CurrentGameState != Game_Fish.GameState.GameState_Jiesuan)
            {
                Vector3 fishPoint = FollowTargetFish.GetFishLocalPosition();

                // The begin point is converted into the bullet pool's space each frame, so the
                // path is always the straight line from the gun to the fish's current spot.
                Vector3 beginPosOld = GamePoolManager_40000114.Instance.BulletSpawnPool.transform.InverseTransformPoint(BeginPos.position);
                Vector3 moveDir = (new Vector3(fishPoint.x, fishPoint.y, MyTransform.localPosition.z) - new Vector3(beginPosOld.x, beginPosOld.y, MyTransform.localPosition.z)).normalized;

                // Vector3.Angle is unsigned (0 to 180), so the angle to Vector3.down sets the
                // sign. A direction pointing up lies more than 90 degrees from down, so its angle
                // turns negative. For example, moveDir (0,1,0) is 90 from right and 180 from down,
                // which gives X = -90.
                float bulletAngle = Vector3.Angle(moveDir, Vector3.right);
                float bulletAngle1 = Vector3.Angle(moveDir, Vector3.down);
                if (bulletAngle1 > 90)
                {
                    bulletAngle = -bulletAngle;
                }
                MyTransform.localEulerAngles = new Vector3(bulletAngle, 90, 0);

                wait_long += Time.deltaTime * BulletSpeed;

                // Position is recomputed from the begin point rather than stepped, so the distance
                // is 300 * wait_long. At BulletSpeed 2 that is 600 units per second; after 0.5 s
                // the bullet sits 300 units from the gun along moveDir.
                transform.localPosition = new Vector3(beginPosOld.x + 300 * moveDir.x * wait_long, beginPosOld.y + 300 * moveDir.y * wait_long, MyTransform.localPosition.z);
            }
            else
            {
                // Without a trackable target, the bullet moves BulletSpeed world units per second
                // along its own forward axis.
                MyTransform.Translate(transform.TransformDirection(Vector3.forward) * Time.deltaTime * BulletSpeed, Space.World);
            }

        }
        public float GetBulletRotateAngle(Vector3 moveDirection, Transform parentTrans)
        {
            // Signed angle to the parent's right axis, made negative when the direction lies
            // within 90 degrees of the parent's up axis.
            float bulletAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.right));
            float bulletAngle1 = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.up));
            if (bulletAngle1 < 90)
            {
                bulletAngle = -bulletAngle;
            }
            return bulletAngle;
        }

        void OnTriggerEnter(Collider other)
        {
            // HasHit lets each bullet report at most one hit, even when several colliders touch
            // it.
            if (HasHit || GameManager_40000114.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                return;
            }
            if (other.gameObject.layer == LayerMask.NameToLayer("Fish") || other.gameObject.layer == LayerMask.NameToLayer("FishCollider"))
            {
                Fish_40000114 hitFish = other.gameObject.GetComponent<Fish_40000114>();
                // A locked bullet passes through other fish while its target can still be hit.
                // Once the target dies or leaves the hittable area, any fish stops it.
                if (FollowTargetFish != null && !FollowTargetFish.Equals(hitFish) && FollowTargetFish.IsCanHit && !FollowTargetFish.IsDead)
                {
                    return;
                }
                HasHit = true;

                // The bullet is despawned and removed from the player's dictionary before the hit
                // is reported; the net appears at the bullet's position.
                DestroyBullet();
                Vector3 tempP = hitFish.GetFishLocalPosition();
                float fx = tempP.x;
                float fy = tempP.y;
                if (IsMyBullet && !IsJiQiRen)
                {
                    // Fish coordinates are converted to screen space and cut to short for the
                    // message.
                    GameManager_40000114.Instance.RealPointToScreenPoint(ref fx, ref fy);
                    
                    Game_Fish.CMD_C_HitFish hitFishData = new Game_Fish.CMD_C_HitFish();
                    hitFishData.dwBulletID = BulletID;
                    hitFishData.dwFishID = hitFish.FishData.dwFishID;
                    hitFishData.nCaptureNetX = (short)fx;
                    hitFishData.nCaptureNetY = (short)fy;
                    GameManager_40000114.Instance.SendGameData<Game_Fish.CMD_C_HitFish>(hitFishData, Game_Fish.MsgLogicID.MsgLogicID_Core, Game_Fish.Core.Core_SubId_HitFish);
                }
                else if (GameUIManager_40000114.Instance.MyPlayerGroup.Direction == GameManager_40000114.Instance.GetFishPlayerDirection(PlayerGroup.HelJiQiRen_ID) && IsJiQiRen) //远端发的机器人子弹
                {
                    //发送给服务器机器人打到鱼
                    GameManager_40000114.Instance.RealPointToScreenPoint(ref fx, ref fy);
                    // Robot bullets are reported only by the client whose own seat direction
                    // equals the direction of the seat given by HelJiQiRen_ID; btProcUserChairID
                    // from InitData names the robot's chair. Bullets from other, non-robot players
                    // send nothing.
                    CMD_C_RobotHitFishFromUser HitSomeFish;
                    HitSomeFish = new CMD_C_RobotHitFishFromUser();
                    HitSomeFish.btRobotChairID = btProcUserChairID;
                    HitSomeFish.dwBulletID = BulletID;
                    HitSomeFish.dwFishID = hitFish.FishData.dwFishID;
                    HitSomeFish.nCaptureNetX = (short)fx;
                    HitSomeFish.nCaptureNetY = (short)fy;
                    GameManager_40000114.Instance.SendGameData<CMD_C_RobotHitFishFromUser>(HitSomeFish, Game_Fish.MsgLogicID.MsgLogicID_Core, Game_Fish.Core.Core_SubId_RobotHitFishFromUser);
                }
            }
        }

        public void DestroyBullet()
        {
            // The net prefab is chosen by the player's seat index and the bullet level.
            Transform netTrans = GamePoolManager_40000114.Instance.NetSpawnPool.Spawn(GamePoolManager_40000114.Instance.GetNetTransformByIndex(PlayerGroup.index, _level));
            netTrans.localPosition = transform.localPosition;
            netTrans.localScale = Vector3.one;

            IsCanMove = false;
            // The guard makes removal a no-op for a bullet whose ID is already gone.
            if (PlayerGroup.DicBullets.ContainsKey(BulletID))
            {
                PlayerGroup.DicBullets.Remove(BulletID);
            }

            // The net is despawned after 0.75 s, while the bullet goes back to its pool at once.
            GamePoolManager_40000114.Instance.NetSpawnPool.Despawn(netTrans, 0.75f);
            GamePoolManager_40000114.Instance.BulletSpawnPool.Despawn(transform);
        }
    }
}
