/*
 * A pooled bullet that, once InitData has been called, moves every frame either along a line from
 * its start point towards a locked fish or straight along a stored direction that bounces at the
 * half-resolution edges. Its first accepted trigger with a live fish converts the fish position to
 * screen coordinates and sends one of two hit messages, or none for bullets this client does not
 * report. DestroyBullet then stops it, shows a net at its position, decrements the player group's
 * count and returns it to the bullet pool. HasHit and IsCanMove are reset in InitData because
 * pooled instances are reused.
 */
using UnityEngine;
using Game_Fish;

namespace Game_40000118
{
    /// <summary>
    /// A pooled bullet: flies straight in the direction its cannon pointed (its z rotation when fired; bouncing off
    /// the screen edges) or towards the locked fish, and
    /// on touching a fish reports the hit (own bullet) or the robot's hit (when this client helps the
    /// robot), shows the net and goes back to the pool.
    /// </summary>
    public class Bullet_40000118 : MonoBehaviour
    {
        /// <summary>
        /// One unit of speed moves the bullet 300 local units per second, in both the locked and
        /// the straight flight.
        /// </summary>
        public float BulletSpeed = 2f;

        Transform MyTransform;
        UIPlayerGroup_40000118 PlayerGroup;
        Fish_40000118 FollowTargetFish;
        bool IsMyBullet;
        ushort BulletID;
        int GunStatus;
        int Level;
        bool IsJiQiRen;
        /// <summary>
        /// Sent as the robot's chair ID when this client reports a robot bullet's hit.
        /// </summary>
        byte btProcUserChairID;
        bool IsCanMove;
        bool HasHit;
        /// <summary>
        /// The locked flight recomputes its position from BeginLocalPos and FollowDistance each
        /// frame rather than adding to the current position.
        /// </summary>
        Vector3 BeginLocalPos;
        float FollowDistance;
        Vector3 StraightDirection;

        GameManager_40000118 m_GameManager
        {
            get { return GameManager_40000118.Instance; }
        }

        void Awake()
        {
            MyTransform = transform;
        }

        /// <summary>
        /// The straight direction comes from the transform's current z rotation, so the caller must
        /// set the rotation first: z 0 gives (0,1,0), z 90 gives (-1,0,0).
        /// </summary>
        public void InitData(Fish_40000118 followTarget, UIPlayerGroup_40000118 playerGroup, Vector3 beginPos, bool isMyBullet, ushort bulletID, int gunStatus, bool JiQiRen, byte ChairID, int level)
        {
            MyTransform = transform;
            FollowTargetFish = followTarget;
            PlayerGroup = playerGroup;
            BeginLocalPos = beginPos;
            IsMyBullet = isMyBullet;
            BulletID = bulletID;
            GunStatus = gunStatus;
            IsJiQiRen = JiQiRen;
            btProcUserChairID = ChairID;
            Level = level;
            HasHit = false;
            IsCanMove = true;
            FollowDistance = 0f;
            StraightDirection = Quaternion.Euler(0, 0, MyTransform.eulerAngles.z) * Vector3.up;
        }

        void Update()
        {
            if (!IsCanMove)
            {
                return;
            }
            float halfWidth = m_GameManager.ResolutionWidthHalf;
            float halfHeight = m_GameManager.ResolutionHeightHalf;
            Vector3 localPos = MyTransform.localPosition;
            //边缘反射
            if (localPos.x > halfWidth || localPos.x < -halfWidth)
            {
                // The sign is set from the side rather than flipped, so a bullet still outside on
                // the next frame keeps heading inwards; at x 700 with half width 640, direction x
                // 0.5 becomes -0.5 and x is clamped to 640.
                StraightDirection.x = localPos.x > 0 ? -Mathf.Abs(StraightDirection.x) : Mathf.Abs(StraightDirection.x);
                MyTransform.localPosition = new Vector3(Mathf.Clamp(localPos.x, -halfWidth, halfWidth), localPos.y, localPos.z);
            }
            if (localPos.y > halfHeight || localPos.y < -halfHeight)
            {
                StraightDirection.y = localPos.y > 0 ? -Mathf.Abs(StraightDirection.y) : Mathf.Abs(StraightDirection.y);
                // The x just clamped above is kept by reading the transform again instead of
                // localPos.
                MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, Mathf.Clamp(localPos.y, -halfHeight, halfHeight), localPos.z);
            }
            // Locked flight lasts only while the fish is alive, hittable and the game is not in
            // the Jiesuan state; otherwise the bullet continues straight.
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit && m_GameManager.CurrentGameState != GameState_40000118.GameState_Jiesuan)
            {
                //朝锁定的鱼飞
                Vector3 fishPoint = FollowTargetFish.GetFishLocalPosition();
                Vector3 moveDir = (new Vector3(fishPoint.x, fishPoint.y, 0) - new Vector3(BeginLocalPos.x, BeginLocalPos.y, 0)).normalized;
                float bulletAngle = Vector3.Angle(moveDir, Vector3.right);
                if (Vector3.Angle(moveDir, Vector3.down) > 90)
                {
                    // Directions with an upward part get a negative angle: (1,0) gives 0, (0,1)
                    // gives -90, (0,-1) gives 90.
                    bulletAngle = -bulletAngle;
                }
                MyTransform.localEulerAngles = new Vector3(bulletAngle, 90, 0);
                FollowDistance += Time.deltaTime * BulletSpeed;
                // With speed 2, after half a second FollowDistance is 1 and the bullet sits 300
                // units from its start along the line to the fish.
                MyTransform.localPosition = new Vector3(BeginLocalPos.x + 300 * moveDir.x * FollowDistance, BeginLocalPos.y + 300 * moveDir.y * FollowDistance, MyTransform.localPosition.z);
                //if the fish dies first, the bullet flies on this way
                StraightDirection = new Vector3(moveDir.x, moveDir.y, 0);
            }
            else
            {
                //as fast as towards a locked fish (300 local units a second per unit of speed)
                MyTransform.localPosition += StraightDirection * (Time.deltaTime * BulletSpeed * 300);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (HasHit || !IsCanMove || m_GameManager.CurrentGameState == GameState_40000118.GameState_Jiesuan)
            {
                return;
            }
            // Only objects on the Fish layer count as hits.
            if (other.gameObject.layer != LayerMask.NameToLayer("Fish"))
            {
                return;
            }
            Fish_40000118 hitFish = other.gameObject.GetComponent<Fish_40000118>();
            if (hitFish == null || hitFish.IsDead)
            {
                return;
            }
            //锁定时只打锁定的鱼
            if (FollowTargetFish != null && !FollowTargetFish.Equals(hitFish) && FollowTargetFish.IsCanHit && !FollowTargetFish.IsDead)
            {
                return;
            }
            // Set before reporting so a second trigger in the same frame cannot report the bullet
            // again.
            HasHit = true;
            Vector3 tempP = hitFish.GetFishLocalPosition();
            float fx = tempP.x;
            float fy = tempP.y;
            // The fish position is converted in place and then truncated to short for the net
            // coordinates sent.
            m_GameManager.RealPointToScreenPoint(ref fx, ref fy);
            if (IsMyBullet && !IsJiQiRen)
            {
                CMD_C_HitFish hitFishData = new CMD_C_HitFish();
                hitFishData.dwBulletID = BulletID;
                hitFishData.dwFishID = hitFish.FishData.dwFishID;
                hitFishData.nCaptureNetX = (short)fx;
                hitFishData.nCaptureNetY = (short)fy;
                m_GameManager.SendGameData<CMD_C_HitFish>(hitFishData, 180, 0x10000002);
            }
            else if (IsJiQiRen && PlayerGroup.HelJiQiRen_ID == m_GameManager.MyUserInfo.iDeskStation)
            {
                //远端发的机器人子弹，由本客户端代为上报
                CMD_C_RobotHitFishFromUser robotHit = new CMD_C_RobotHitFishFromUser();
                robotHit.btRobotChairID = btProcUserChairID;
                robotHit.dwBulletID = BulletID;
                robotHit.dwFishID = hitFish.FishData.dwFishID;
                robotHit.nCaptureNetX = (short)fx;
                robotHit.nCaptureNetY = (short)fy;
                m_GameManager.SendGameData<CMD_C_RobotHitFishFromUser>(robotHit, 180, 0x10000014);
            }
            // Every accepted hit ends the bullet, reported or not.
            DestroyBullet();
        }

        public void DestroyBullet()
        {
            IsCanMove = false;
            GamePoolManager_40000118 pool = GamePoolManager_40000118.Instance;
            if (pool.Trans_Net != null && pool.NetSpawnPool != null)
            {
                Transform netTrans = pool.NetSpawnPool.Spawn(pool.Trans_Net);
                netTrans.localPosition = MyTransform.localPosition;
                netTrans.localScale = Vector3.one;
                // The net is optional and is returned to its pool after 0.75 seconds.
                pool.NetSpawnPool.Despawn(netTrans, 0.75f);
            }
            if (PlayerGroup != null)
            {
                PlayerGroup.BulletShotNotDestroyCount--;
            }
            pool.BulletSpawnPool.Despawn(MyTransform);
        }
    }
}
