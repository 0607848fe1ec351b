/*
 * Tracks hit points and a regenerating shield for an object that can be paused. Start registers
 * the object with PauseManager, caches its components and calls OnContinue. OnContinue starts
 * three coroutines: shield regain, a death watch and the lock-marker toggle. OnPause stops all of
 * them, so a resume starts them fresh. ReduceHP takes damage from the shield before hit points.
 * When hp reaches zero, CheckDeath shows the wreck and hands the object to
 * PauseManager.SafeDestory, which destroys it after the destroy animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class AttackableItem : MonoBehaviour, IPauseable
    {
        public string hname;
        public float hp;
        public float maxHp;
        public float shelter;
        public float maxShelter;
        public float shelterRegainTime;
        public Sprite destoryImg;

        [HideInInspector] public Animation ani;

        protected int pauseID;
        protected GameObject shelterEff;
        protected Animation shelterAni;
        protected SpriteRenderer img;

        private GameObject locker;

        virtual protected void Start()
        {
            pauseID = PauseManager.Register(this);
            ani = GetComponent<Animation>();
            img = GetComponent<SpriteRenderer>();
            // Every object except the Player needs a child named Lock, because CheckTarget
            // switches it on and off.
            if (!(this is Player)) locker = transform.Find("Lock").gameObject;

            // The Effects child is optional; without it shelterEff and shelterAni stay null.
            if (transform.Find("Effects") != null)
            {
                shelterEff = transform.Find("Effects").Find("ShelterEffect").gameObject;
                shelterAni = shelterEff.GetComponent<Animation>();
            }

            // Start runs the coroutines itself, and PauseManager.Continue calls OnContinue again
            // after each pause.
            OnContinue();
        }

        /// <summary>
        /// 获取生命值
        /// </summary>
        /// <returns></returns>
        public float GetHP()
        {
            return hp;
        }


        /// <summary>
        /// 获取血量百分比
        /// </summary>
        /// <returns></returns>
        public virtual float GetPercentHP()
        {
            // Example: hp 30 with maxHp 120 gives 0.25.
            return hp / maxHp;
        }

        /// <summary>
        /// 设置生命值
        /// </summary>
        /// <returns></returns>
        public void SetHp(float amount)
        {
            hp = amount;
            // Only the upper bound is clamped; a negative amount is stored as given.
            if (hp > maxHp) hp = maxHp;
        }

        /// <summary>
        /// 获取护盾值
        /// </summary>
        /// <returns></returns>
        public float GetShelter()
        {
            return shelter;
        }

        /// <summary>
        /// 设置护盾值
        /// </summary>
        /// <returns></returns>
        public void SetShelter(float amount)
        {
            shelter = amount;
        }

        /// <summary>
        /// 获取护盾值百分比
        /// </summary>
        /// <returns></returns>
        public virtual float GetPercentShelter()
        {
            // Objects with no shield capacity report 0 instead of dividing by zero.
            if (maxShelter == 0) return 0f;
            return shelter / maxShelter;
        }

        virtual protected IEnumerator CheckDeath()
        {
            while (hp > 0) yield return 0;

            // This stops the regain and target coroutines; the remaining steps have no yield, so
            // the wreck is set up in this same frame.
            StopAllCoroutines();

            img.sprite = destoryImg;
            ani.Play("Spaceship_Destory");
            transform.Find("Lock").gameObject.SetActive(false);
            // Mark and Effects may be missing, and the null-conditional skips them.
            transform.Find("Mark")?.gameObject.SetActive(false);
            transform.Find("Effects")?.gameObject.SetActive(false);
            GetComponent<Collider2D>().enabled = false;

            // The delay is the destroy animation's length, which PauseManager counts in fixed
            // steps that don't advance while paused.
            PauseManager.SafeDestory(pauseID, gameObject, ani["Spaceship_Destory"].length);
            gameObject.layer = 12;
        }

        /// <summary>
        /// Adds one shield point each time the local timer passes shelterRegainTime, clamped to
        /// maxShelter. The timer does not advance on the frame that grants a point. Because the
        /// timer is local, a pause discards the progress toward the next point.
        /// </summary>
        private IEnumerator RegainShelter()
        {
            float timer = 0;
            while (hp > 0)
            {
                yield return 0;
                if (timer >= shelterRegainTime)
                {
                    shelter += 1;
                    if (shelter > maxShelter) shelter = maxShelter;
                    timer = 0;
                }
                else timer += Time.deltaTime;
            }
        }

        /// <summary>
        /// Shows the Lock marker every 0.1 s only while EnemyInfoPanel's target is this object.
        /// </summary>
        private IEnumerator CheckTarget()
        {
            if (this is Player) yield break;
            while (hp > 0)
            {
                yield return new WaitForSeconds(0.1f);
                locker.SetActive(EnemyInfoPanel.GetTarget() == this);
            }
        }

        virtual public void OnContinue()
        {
            StartCoroutine(RegainShelter());
            StartCoroutine(CheckDeath());
            StartCoroutine(CheckTarget());
        }

        virtual public void OnPause()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// 受伤
        /// </summary>
        /// <param name="amount"></param>
        virtual public void ReduceHP(float amount)
        {
            // Example: with shelter 5, a hit of 5 leaves shelter at 0 and hp unchanged. With
            // shelter 5, a hit of 8 takes 3 from hp and zeroes the shield.
            if (shelter >= amount)
            {
                shelter -= amount;
                shelterAni.Stop();
                shelterAni.Play("Shelter_Show");
            }
            else
            {
                hp -= amount - shelter;
                shelter = 0;
            }
        }

    }
}
