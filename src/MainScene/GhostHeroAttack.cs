/*
 * Plays a ghost hero's attack loop through a single scene instance that the static Attack methods
 * use. Each run shows the ghost, then repeatedly invokes the callback and fires the Attack trigger
 * about num times per second. One overload runs for a fixed time; the other runs while a skill
 * still has effective time left. A run counter lets overlapping runs share the ghost, so only the
 * last run to finish hides it and clears isRun.
 */
using strange.extensions.dispatcher.eventdispatcher.impl;
using System.Collections;
using UnityEngine;

namespace MainScene
{
    public class GhostHeroAttack : MonoBehaviour {
        /// <summary>
        /// Set in Awake. The static Attack methods fail with a null reference if they are called
        /// before an instance has woken.
        /// </summary>
        private static GhostHeroAttack self;
        public static bool isRun { get; private set; }

        private Animator anim;
        private float count_time;

        public GameObject GhostHero;

        void Awake()
        {
            self = this;
            anim = GhostHero.GetComponent<Animator>();
            // Doubling the speed makes the ghost's attack clips play at twice their normal rate.
            anim.speed *= 2;
            GhostHero.SetActive(false);
            isRun = false;
            log_count = 0;
        }

        /// <summary>
        /// Counts runs in progress: each run adds one when it starts and removes one when it ends.
        /// </summary>
        int log_count;//临时的全局变数

        private IEnumerator run_Attack(IHeroSkillStatusModel hero_skill_model,string id,int num,System.Action an)
        {
            log_count++;
            // This is the gap between attacks: num = 4 gives 0.25 s.
            float span = 1f / num;
            isRun = true;
            GhostHero.SetActive(true);
            // The remaining time is checked once per cycle, so a run can go past the skill's end
            // by up to one interval.
            while (hero_skill_model.RemainingEffectiveTime(id)>0)
            {
                if (an != null)
                {
                    an.Invoke();
                }
                if (anim != null)
                {
                    anim.SetTrigger("Attack");
                }

                float delta = Time.deltaTime;
                // Waits frame by frame until the summed frame times reach span. The final yield
                // after this loop adds one more frame to each cycle.
                while (delta < span)
                {
                    delta += Time.deltaTime;
                    yield return null;
                }
                delta += Time.deltaTime;

                yield return null;
            }
            // The check comes before the decrement, so a value of 1 means this is the only run
            // still active.
            if (log_count-1==0)
            {
                isRun = false;
                GhostHero.SetActive(false);
            }
            log_count--;
        }

        private IEnumerator run_Attack(float time, int num,System.Action an)
        {
            log_count++;
            count_time = 0;
            float span = 1f/num;
            isRun = true;
            GhostHero.SetActive(true);
            while (count_time < time)
            {
                if (an != null) {
                    an.Invoke();
                }
                if (anim != null)
                {
                    anim.SetTrigger("Attack");
                }

                float delta = Time.deltaTime;
                while (delta < span)
                {
                    delta += Time.deltaTime;
                    yield return null;
                }
                delta += Time.deltaTime;
                // The count includes the extra frame. With time = 2 and num = 4 the loop runs
                // about eight cycles, fewer at low frame rates, where each frame overshoots span.
                count_time += delta;

                yield return null;
            }
            if (log_count-1==0){
                isRun = false;
                GhostHero.SetActive(false);
            }
            log_count--;
        }

        public static void Attack(float time, int num,System.Action an)
        {
            self.StartCoroutine(self.run_Attack(time, num, an));
        }

        public static void Attack(IHeroSkillStatusModel hero_skill_model, string id, int num, System.Action an)
        {
            self.StartCoroutine(self.run_Attack(hero_skill_model,id, num, an));
        }
    }
}
