/*
 * Manages quakes. A quakebit is awarded on certain big checkpoints. Buying picks a random quake
 * that is not yet owned, at a price that depends on how many are owned. Upgrading raises an owned
 * quake's level. hero.quakes and hero.quakeLevel record ownership and levels, and qm is refreshed
 * with the new level after each change. Every run ends with a Refresh dispatch, which this command
 * ignores.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;
using fenreRix;

namespace MainScene
{
    public class QuakeCommand:Command
    {
        [Inject]
        public IHeroModel hero{get;set;}
        [Inject]
        public IMonsterModel mm{ get; set;}
        [Inject]
        public IQuakeModel qm{ get; set;}
        [Inject]
        public QuakeSignal qs{ get; set;}
        [Inject]
        public GameEvent.QuakeEvent qevent{ get; set;}
        [Inject]
        public string id{ get; set;}
        public override void Execute()
        {
            if (qevent == GameEvent.QuakeEvent.Refresh)
            {
                return;
            }

            if (qevent == GameEvent.QuakeEvent.AddQuakeBit)
            {
                // The threshold constant is 60, so big checkpoints 70, 80 and so on award one
                // quakebit, while 60 itself does not.
                if (mm.BigCheckpoint % 10  == 0 && mm.BigCheckpoint > ConstantValues.QUAKEBIT_REWARD_CHECKPOINT)
                {
                    hero.UpQuakebit(1);
                }
            }

            if (qevent == GameEvent.QuakeEvent.Buy )
            {
                // The price depends only on how many quakes are owned, so owning two asks
                // getNextPrice(2).
                long b = qm.getNextPrice(hero.quakes.Count);

                // Nothing is paid once every quake is owned.
                if (hero.quakes.Count < qm.QuakeNum && hero.BuyQuake(b))
                {
                    // Lists the quakes not owned yet.
                    List<string> list = new List<string>();
                    foreach(string x in qm.AllQuake)
                    {
                        if (!hero.quakes.Contains(x))
                        {
                            list.Add(x);
                        }
                    }
                    //获得未拥有的地震列表
                    if (list.Count > 1)
                    {
                        // The bought quake is picked at random among the unowned ones. With a
                        // single candidate, that one is taken directly.
                        id = list[Tool.LRandom.Next(0, list.Count)];
                    }
                    else
                    {
                        id = list[0];
                    }
                    
                    // A newly bought quake starts at level 1, and its info panel is shown.
                    hero.quakes.Add(id);
                    hero.quakeLevel[id] = 1;

                    qm.Refresh(id, hero.quakeLevel[id]);
                    GetQuakInfo.Show(qm.findQuakeById(id));
                }
            }

            if (qevent == GameEvent.QuakeEvent.Uplevel)
            {
                QuakeConfig.Quake s = qm.findQuakeById(id);
                // Levels start at 1 while uplevelPrice is indexed from 0, so a level-1 quake pays
                // uplevelPrice[0]. Upgrades continue while level minus 1 is below max_level: with
                // max_level 3, a quake at level 3 can still rise to 4.
                if (hero.quakeLevel[id] - 1 < s.max_level)
                {
                    if (hero.BuyQuake(s.uplevelPrice[hero.quakeLevel[id] - 1]))
                    {
                        hero.quakeLevel[id]++;

                        qm.Refresh(id, hero.quakeLevel[id]);
                    }
                }
            }

            //刷新
            if (id == null)
            {
                // After a purchase, id holds the chosen quake, so the refresh names it.
                qs.Dispatch(GameEvent.QuakeEvent.Refresh, string.Empty);
            }
            else
            {
                qs.Dispatch(GameEvent.QuakeEvent.Refresh, id);
            }


            // The event and id are cleared so a reused instance starts from None.
            qevent = GameEvent.QuakeEvent.None;
			id = string.Empty;
        }

    }
}
