/*
 * Base ship: holds energy, equipment and a turret, and runs its behaviour as coroutines started in
 * OnContinue. These cover energy regain, equipment display, shooting, turning, moving and
 * equipment. Each one loops while `hp > 0`, and CheckDeath stops them all once hp drops to 0 or
 * below, then plays the destruction and disables the ship. Subclasses override the empty
 * behaviours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class Spaceship : AttackableItem
    {
        public float moveSpeed;
        public float rotateSpeed;
        public float energy;
        public float maxEnergy;
        public float energyRegainTime;
        public ShipTurret turret;
        public Equipment[] equipments;
        public int equipmentCount;
        protected IEnumerator shootRoutine;

        protected override void Start()
        {
            base.Start();
            // Sized by `equipmentCount`; subclasses may replace the array after this.
            equipments = new Equipment[equipmentCount];
        }

        /// <summary>
        /// Returns the ship's energy.
        /// </summary>
        public float GetEnergy()
        {
            return energy;
        }

        public virtual float GetPercentEnergy()
        {
            return energy / maxEnergy;
        }

        public void SetEnergy(float amount)
        {
            energy = amount;
        }

        /// <summary>
        /// Adds one energy each time `t` reaches `energyRegainTime`, capped at `maxEnergy`: with
        /// 0.5 s that is about 2 per second. The time past the threshold is dropped when `t`
        /// resets.
        /// </summary>
        IEnumerator RegainEnergy()
        {
            float t = 0;
            while(hp > 0)
            {
                yield return 0;
                if(t >= energyRegainTime)
                {
                    energy++;
                    t = 0;
                }
                else
                {
                    t += Time.deltaTime;
                }
                if(energy > maxEnergy)
                {
                    energy = maxEnergy;
                }
            }

        }

        protected override IEnumerator CheckDeath()
        {
            while(hp > 0)
            {
                yield return 0;
            }

            // Stops every behaviour loop before the destruction effects start.
            StopAllCoroutines();
            img.sprite = destoryImg;
            ani.Play("Spaceship_Destory");
            transform.Find("Lock").gameObject.SetActive(false);
            transform.Find("Mark")?.gameObject.SetActive(false);
            transform.Find("Effects")?.gameObject.SetActive(false);
            GetComponent<Collider2D>().enabled = false;
            turret?.gameObject.SetActive(false);
            // Destruction is passed to PauseManager with the animation length as the delay.
            PauseManager.SafeDestory(pauseID, gameObject, ani["Spaceship_Destory"].length);
            // Moves the ship to layer 12 after disabling its collider.
            gameObject.layer = 12;
        }

        protected virtual IEnumerator Movement()
        {
            yield return 0;
        }

        protected virtual IEnumerator ShootBehavior()
        {
            yield return 0;
        }

        protected virtual IEnumerator TurnBehavior()
        {
            yield return 0;
        }

        /// <summary>
        /// Calls KeepDisplay on each fitted equipment every frame and skips empty slots.
        /// </summary>
        IEnumerator KeepEffectsInPlace()
        {
            while(hp > 0)
            {
                yield return 0;
                foreach(Equipment i in equipments)
                {
                    if(i != null)
                        i.KeepDisplay();
                }
            }

        }

        /// <summary>
        /// Feeds frame time into the item until it reports that it is no longer reloading; callers
        /// yield on it to pause while it runs.
        /// </summary>
        public IEnumerator ReloadItem(IReloadable item)
        {
            while(item.GetReloading())
            {
                yield return 0;
                item.OnReload(Time.deltaTime);
            }
        }


        protected virtual IEnumerator EquipmentBehavior()
        {
            yield return 0;
        }

        public override void OnContinue()
        {
            base.OnContinue();
            StartCoroutine(RegainEnergy());
            StartCoroutine(KeepEffectsInPlace());
            // Keeps a reference to the shooting coroutine.
            StartCoroutine(shootRoutine = ShootBehavior());
            StartCoroutine(TurnBehavior());
            StartCoroutine(Movement());
            StartCoroutine(EquipmentBehavior());
        }

        public void MakeToast(string text)
        {
            // Spawns a copy of `Global.toast` under the toast manager and gives it the text.
            Instantiate(Global.toast.gameObject, Global.toastManager.transform).GetComponent<Toast>().MakeText(text);
        }

        public void RotateTo(float angle)
        {
            // `rotateSpeed` is a fraction per call, not scaled by time: 0.1 covers 10% of the
            // remaining angle each call.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), rotateSpeed);
        }


    }

}
