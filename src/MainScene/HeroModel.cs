/*
 * Game state of the hero: level, currencies, partner sets and skill and quake levels. Damage and
 * prices are derived from level by formula, and each Buy method spends only when the balance
 * covers the cost and reports whether it did. Static s-prefixed calls reach the last constructed
 * HeroModel. ServerHeroModel is a settable property bag on the same interface whose methods do
 * nothing, and SyncServerData copies its values in.
 */
using System;
using System.Collections.Generic;

namespace MainScene
{
    //主角模型
    public class HeroModel : IHeroModel
    {
        /// <summary>
        /// Set by the constructor, so the last HeroModel built wins; before any exists, the static
        /// calls throw NullReferenceException.
        /// </summary>
        static HeroModel self;

        public int level { get; private set; }
        // Damage grows 10% a level and the level price 12% a level: 2 and 5 copper at level 1.
        public double damage { get { return 2 * Math.Pow(1.1, level - 1); } }
        /// <summary>
        /// Damage one level up: at level 1, damage is 2 and next_damage is 2.2.
        /// </summary>
        public double next_damage { get { return 2 * Math.Pow(1.1, level); } }
        /// <summary>
        /// The price of the next single level: 5 copper at level 1, 5.6 at level 2.
        /// </summary>
        public double upmoney { get { return LevelPrice(level); } }
        public int critProbability { get; set; }
        public float critdamage { get; set; }
        public double copper { get; private set; }
        public long ingot { get; private set; }
        public long integration { get; private set; }
        public long quakebit { get; private set; }
        public HashSet<string> alivePartners { get; set; }
        public HashSet<string> deathPartners { get; set; }
        public HashSet<string> openPartners { get; set; }
        public HashSet<string> quakes { get; set; }
        public Dictionary<string, int> skillLevel { get; private set; }
        public Dictionary<string, int> quakeLevel { get; private set; }

        public HeroModel()
        {
            // The context makes one HeroModel; the static calls of SDKCallProxy act on it.
            self = this;
            level = 1;
            critProbability = 10;
            critdamage = 2;
            alivePartners = new HashSet<string>();
            deathPartners = new HashSet<string>();
            openPartners = new HashSet<string>();
            quakes = new HashSet<string>();
            skillLevel = new Dictionary<string, int>();
            quakeLevel = new Dictionary<string, int>();
        }

        static double LevelPrice(int lv)
        {
            // For example, LevelPrice(3) = 5 * 1.12^2 = 6.272.
            return 5 * Math.Pow(1.12, lv - 1);
        }

        public static void sAddIngot(long num)
        {
            self.AddIngot(num);
        }

        public static void sUpCopper(double cop)
        {
            self.UpCopper(cop);
        }

        public static void sUpQuakebit(long bit)
        {
            self.UpQuakebit(bit);
        }

        public void Uplevel()
        {
            // The cap is checked first, so nothing is spent at MAX_LEVEL; Buy deducts copper only
            // when it covers the price.
            if (level < ConstantValues.MAX_LEVEL && Buy(upmoney))
                level++;
        }

        public void Uplevel(int n)
        {
            // All n levels or none: if level + n would pass MAX_LEVEL nothing is bought, even when
            // fewer levels would fit.
            if (level + n <= ConstantValues.MAX_LEVEL && Buy(multiUpMoney(n)))
                level += n;
        }

        public void UpSkillLevel(string id)
        {
            // The first raise sets 1; no copper is charged here.
            skillLevel[id] = skillLevel.ContainsKey(id) ? skillLevel[id] + 1 : 1;
        }

        // The sum of the next i level prices.
        public double multiUpMoney(int i)
        {
            double sum = 0;
            // At level 1, i = 2 gives 5 + 5.6 = 10.6; zero or negative i gives 0.
            for (int k = 0; k < i; k++)
                sum += LevelPrice(level + k);
            return sum;
        }

        public void UpCopper(double cop)
        {
            copper += cop;
        }

        public void UpQuakebit(long bit)
        {
            quakebit += bit;
        }

        public bool Buy(double cop)
        {
            // A failed purchase leaves copper unchanged and returns false; BuyQuake and BuyProps
            // follow the same rule for quake bits and ingots.
            if (copper < cop)
                return false;
            copper -= cop;
            return true;
        }

        public bool BuyQuake(long bit)
        {
            if (quakebit < bit)
                return false;
            quakebit -= bit;
            return true;
        }

        public bool BuyProps(long ig)
        {
            if (ingot < ig)
                return false;
            ingot -= ig;
            return true;
        }

        public void FlashPartners(IPartners pr)
        {
            // Afterwards the id is in exactly the set matching isDeath and absent from the other.
            if (pr.isDeath)
            {
                alivePartners.Remove(pr.id);
                deathPartners.Add(pr.id);
            }
            else
            {
                deathPartners.Remove(pr.id);
                alivePartners.Add(pr.id);
            }
        }

        public void AddIngot(long num)
        {
            ingot += num;
        }

        // Prestige: quake bits of level / 10 + one per recruited partner + the stage reached.
        public void ResetLevel(int Checkpoint)
        {
            // Integer division: level 25 with 2 recruited partners at checkpoint 3 gives 2 + 2 + 3
            // = 7 bits. Level, copper and the partner sets reset, while ingots, quake bits, quakes
            // and the skill and quake levels carry over.
            quakebit += level / 10 + openPartners.Count + Checkpoint;
            level = 1;
            copper = 0;
            alivePartners.Clear();
            deathPartners.Clear();
            openPartners.Clear();
        }

        public void SyncServerData(IHeroModel hm)
        {
            // The sets and dictionaries are assigned by reference, so this model and hm share them
            // afterwards. Damage and prices follow the new level, while the crit values and
            // integration are not taken from hm.
            level = hm.level;
            copper = hm.copper;
            ingot = hm.ingot;
            quakebit = hm.quakebit;
            alivePartners = hm.alivePartners;
            deathPartners = hm.deathPartners;
            openPartners = hm.openPartners;
            quakes = hm.quakes;
            skillLevel = hm.skillLevel;
            quakeLevel = hm.quakeLevel;
        }
    }

    //存档数据的载体
    public class ServerHeroModel : IHeroModel
    {
        public int level { get; set; }
        public double damage { get; set; }
        public double next_damage { get; set; }
        public double upmoney { get; set; }
        public int critProbability { get; set; }
        public float critdamage { get; set; }
        public double copper { get; set; }
        public long ingot { get; set; }
        public long integration { get; set; }
        public long quakebit { get; set; }
        public HashSet<string> alivePartners { get; set; }
        public HashSet<string> deathPartners { get; set; }
        public HashSet<string> openPartners { get; set; }
        public HashSet<string> quakes { get; set; }
        public Dictionary<string, int> skillLevel { get; set; }
        public Dictionary<string, int> quakeLevel { get; set; }

        /// <summary>
        /// The methods are empty: the Buy variants return false and multiUpMoney returns 0.
        /// </summary>
        public void Uplevel() { }
        public void Uplevel(int level) { }
        public void UpSkillLevel(string id) { }
        public double multiUpMoney(int i) { return 0; }
        public void UpCopper(double cop) { }
        public void UpQuakebit(long bit) { }
        public bool Buy(double cop) { return false; }
        public bool BuyQuake(long bit) { return false; }
        public bool BuyProps(long ig) { return false; }
        public void FlashPartners(IPartners pr) { }
        public void AddIngot(long num) { }
        public void ResetLevel(int Checkpoint) { }
        public void SyncServerData(IHeroModel hm) { }
    }
}
