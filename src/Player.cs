/*
 * The player ship, reachable as `current`. Start restores hp, energy, weapons and equipment from
 * Global, or creates the starting items, then hides the UI and plays an entry animation before
 * input is enabled. The coroutines started in OnContinue drive movement from the move stick and
 * shooting from the shoot button. Turret aim comes from the EnemyInfoPanel target or the nearest
 * "Shootable" within 30 units. Save writes hp, energy and weapons back to Global for the next
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class Player : Spaceship
    {
        public static Player current;
        [HideInInspector]
        public bool cameraTrack = true;
        [HideInInspector]
        public bool moveable;
        [HideInInspector]
        public bool warpable;
        [HideInInspector]
        public bool isWarping;
        [HideInInspector]
        public bool isEditingEquipment;
        public FloatText floatText;
        /// <summary>
        /// Indexes 0 and 1 are the starting weapons, and 2 and 3 the starting equipment.
        /// </summary>
        public ItemType[] startings;
        [HideInInspector]
        float _money;
        Weapon[] _weapons = new Weapon[3];
        int _weaponCode;
        ItemFrame weaponFrame;
        ShootButton shootBtn;
        JoyStick moveStick;
        Animation canvasAni;
        WarpButton warpButton;
        Transform enemy;

        private void Awake()
        {
            current = this;
        }

        protected override void Start()
        {
            // Activates the ship and every child, since CheckDeath deactivates the object.
            gameObject.SetActive(true);
            for(int i = 0; i < transform.childCount; i ++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }

            // The UI singletons are fetched before base.Start and before SetWeaponCode, which uses
            // `weaponFrame`.
            weaponFrame = WeaponSwicher.current;
            shootBtn = ShootButton.current;
            moveStick = MoveStick.current;
            canvasAni = MainUI.GetAnimation();
            warpButton = WarpButton.current;

            base.Start();

            // -1 in Global means no saved value, so the prefab's value stays.
            if(Global.hp != -1)
            {
                hp = Global.hp;
            }

            if(Global.energy != -1)
            {
                energy = Global.energy;
            }

            //初始化武器
            if(Global.weapons == null)
            {
                // With no saved weapons the array is cut to two slots.
                _weapons = new Weapon[2];
                _weapons[0] = Item.GetItem(startings[0], this) as Weapon;
                _weapons[1] = Item.GetItem(startings[1], this) as Weapon;

            }
            else
            {
                // Saved weapons belonged to the previous scene's ship, so each is given this ship
                // as its owner.
                _weapons = Global.weapons;
                foreach(Weapon w in _weapons)
                {
                    w.SetOwner(this);
                }
            }
            if(Global.weaponCode == -1)
            {
                SetWeaponCode(0);
            }
            else
            {
                SetWeaponCode(Global.weaponCode);
            }

            //初始化装备
            if(Global.equipments == null)
            {
                // Replaces the array sized by Spaceship.Start.
                equipments = new Equipment[2];
                equipments[0] = Item.GetItem(startings[2], this) as Equipment;
                equipments[1] = Item.GetItem(startings[3], this) as Equipment;
            }
            else
            {
                equipments = Global.equipments;
                foreach(Equipment e in equipments)
                {
                    e.SetOwner(this);
                }
            }


            // Controls and camera follow stay off until Enter finishes.
            moveable = false;
            cameraTrack = false;
            MainUI.current.HideAll();
            StartCoroutine(Enter());
        }

        IEnumerator Enter()
        {
            yield return new WaitForSeconds(1);

            ani.Play("Player_Enter");
            // The extra 0.1 s lets the animation settle before control returns.
            yield return new WaitForSeconds(ani["Player_Enter"].length + 0.1f);
            moveable = true;
            cameraTrack = true;
            canvasAni.Play("Canva_FadeIn");
        }

        /// <summary>
        /// `t` is a throttle from 0 to 1: it rises in one second while the stick is past 0.1 and
        /// falls in half a second when released. With moveSpeed 10 and `t` at 0.5, the ship moves 5
        /// units per second along its local up axis.
        /// </summary>
        protected override IEnumerator Movement()
        {
            float t = 0;
            while(hp > 0)
            {
                yield return 0;
                if(moveable)
                {
                    if(moveStick.GetValue() >= 0.1f)
                    {
                        t += Time.deltaTime;
                        if(t > 1)
                        {
                            t = 1;
                        }
                    }
                    else
                    {
                        t -= Time.deltaTime * 2;
                        if(t < 0)
                        {
                            t = 0;
                        }
                    }

                    transform.Translate(0, moveSpeed * t * Time.deltaTime, 0, Space.Self);

                    // Rotation follows any nonzero stick input, even below the 0.1 threshold that
                    // moves the ship.
                    if(moveStick.GetValue() != 0)
                    {
                        RotateTo(moveStick.GetRawAngle());
                    }
                }
            }
        }

        IEnumerator UpdateInfo()
        {
            while(hp > 0)
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Adds target scanning to the base coroutines.
        /// </summary>
        public override void OnContinue()
        {
            base.OnContinue();
            StartCoroutine(UpdateInfo());
            StartCoroutine(_FindTarget());
        }

        protected override IEnumerator CheckDeath()
        {
            // Kept so the sprite can be restored before the object is deactivated and later
            // reused.
            Sprite normal = img.sprite;

            while(hp > 0)
            {
                yield return 0;
            }
            // Unlike the base class, the player is deactivated rather than destroyed, and its
            // layer is not changed.
            StopAllCoroutines();
            img.sprite = destoryImg;
            transform.Find("Mark").gameObject.SetActive(false);
            transform.Find("Effects").gameObject.SetActive(false);
            GetComponent<CircleCollider2D>().enabled = false;
            ani.Play("Spaceship_Destory");
            turret.gameObject.SetActive(false);
            yield return new WaitForSeconds(ani["Spaceship_Destory"].length);
            img.sprite = normal;
            gameObject.SetActive(false);
        }

        protected override IEnumerator ShootBehavior()
        {
            while(hp > 0)
            {
                yield return 0;
                if(shootBtn.isClicked)
                {
                    turret.Fire();
                }
                // Waits for ReloadItem to finish, so no firing happens during a reload.
                if(turret.GetWeapon() is IReloadable re && re.GetReloading())
                {
                    yield return StartCoroutine(ReloadItem(re));
                }
            }
            Destroy(turret.gameObject);
        }

        protected override IEnumerator TurnBehavior()
        {
            while(hp > 0)
            {
                yield return 0;
                // With no panel target it searches nearby; if nothing is found, the turret faces
                // the ship's heading.
                if(EnemyInfoPanel.GetTargetTransform() == null)
                {
                    if(FindTarget())
                    {
                        turret.TurnToAngle(Vector2.SignedAngle(Vector2.up, enemy.position - turret.transform.position));
                    }
                    else
                    {
                        turret.TurnToAngle(Vector2.SignedAngle(Vector2.up, transform.TransformDirection(Vector2.up)));
                    }
                }
                else
                {
                    enemy = EnemyInfoPanel.GetTargetTransform();
                    turret.TurnToAngle(Vector2.SignedAngle(Vector2.up, enemy.position - turret.transform.position));
                }

                // Writes the chosen target back to the panel, so the next frame takes the panel
                // branch.
                if(enemy != null)
                    EnemyInfoPanel.SetTarget(enemy.GetComponent<AttackableItem>());
            }
        }

        /// <summary>
        /// Every 0.1 s it searches again and drops a target more than 30 units away, also clearing
        /// the panel.
        /// </summary>
        IEnumerator _FindTarget()
        {
            while(hp > 0)
            {
                yield return new WaitForSeconds(0.1f);
                FindTarget();
                if (enemy != null)
                {
                    if (Vector3.Distance(transform.position, enemy.position) > 30)
                    {
                        enemy = null;
                        EnemyInfoPanel.SetTarget(null);
                    }
                }
            }

        }

        /// <summary>
        /// Returns true only when the single collider from OverlapCircle is "Shootable". That
        /// collider becomes the first candidate, and the scan below moves to any "Shootable" that
        /// is as close or closer, unless its hname is the excluded string.
        /// </summary>
        bool FindTarget()
        {
            Collider2D c = Physics2D.OverlapCircle(transform.position, 30, LayerMask.GetMask("Main"));
            if(c != null && c.transform.CompareTag("Shootable"))
            {
                enemy = c.transform;

                foreach(Collider2D i in Physics2D.OverlapCircleAll(transform.position, 30, LayerMask.GetMask("Main")))
                {
                    // `<=` lets an equally distant collider replace the current one, so the last
                    // equal one in the scan wins.
                    if(i.transform.CompareTag("Shootable") && Vector2.Distance(transform.position, i.transform.position) <= Vector2.Distance(transform.position, enemy.transform.position))
                    {
                        AttackableItem a = i.GetComponent<AttackableItem>();
                        if(a.hname != "小行星")
                        {
                            enemy = i.transform;
                            EnemyInfoPanel.SetTarget(a);
                        }
                    }
                }


                return true;
            }
            return false;
        }

        public int GetWeaponCode()
        {
            return _weaponCode;
        }

        public Weapon GetWeapon(int index)
        {
            return _weapons[index];
        }

        /// <summary>
        /// Equips the weapon at `code` on the turret, shows it in the weapon frame and floats its
        /// name; `code` must index into `_weapons`.
        /// </summary>
        public void SetWeaponCode(int code)
        {
            _weaponCode = code;
            turret.SetWeapon(_weapons[_weaponCode]);
            weaponFrame.SetItem(turret.GetWeapon());
            floatText.ShowText(_weapons[code].Hname, 1);
        }

        /// <summary>
        /// The saved values are read back in the next Start.
        /// </summary>
        public void Save()
        {
            Global.hp = hp;
            Global.energy = energy;
            Global.weapons = _weapons;
            Global.weaponCode = _weaponCode;
        }

        /// <summary>
        /// Warping is enabled and disabled together with the warp button.
        /// </summary>
        public void OnEnableWarp()
        {
            warpable = true;
            warpButton.Show();
        }

        public void OnDisableWarp()
        {
            warpable = false;
            warpButton.Hide();
        }

        public void SetWeapon(Weapon weapon, int index)
        {
            _weapons[index] = weapon;
        }
    }
}
