/*
 * Loads the saved game at startup and saves it on exit. Execute copies the injected models into
 * static fields and registers SavePlayerData as the exit callback. It then reads data.db from the
 * persistent data path, decrypts it with a key derived from the device identifier, deserializes
 * the protobuf PlayerData, and pushes each part into its model through SyncServerData, computing
 * the offline copper reward along the way. A file that fails to read or parse is deleted.
 * SavePlayerData does the reverse: it gathers the models into a PlayerData, serializes and
 * encrypts it, and writes through a side file. ConstantValues supplies the epoch that every stored
 * time counts from.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

namespace MainScene
{
    public static class ConstantValues
    {
        public const int MAX_LEVEL = 1000;
        public const int MAX_Checkpoint = 5000;
        public const int BOSS_TIME_OUT = 30000;
        public const int QUAKEBIT_REWARD_CHECKPOINT = 60;
        public const double SWITCHING_NUMBER_DISPLAY = 1000000;
        public const string SCIENTIFIC_NOTATION = "#.##e+0";
        /// <summary>
        /// Every stored time, including exit time, death time, skill use time and item end time, is
        /// kept as seconds since this date.
        /// </summary>
        public static DateTime origin;
        public static double Offline24th;
        static ConstantValues()
        {
            origin = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            TimeSpan t = new TimeSpan(24, 0, 0);
            // 24 hours is 86400 seconds, which caps the offline time used for the reward.
            Offline24th = t.TotalSeconds;
        }
    }

    public class StartCommand:Command
    {
        /// <summary>
        /// These static copies let the static SavePlayerData reach the models. They are only set in
        /// Execute, so a save depends on Execute having run first.
        /// </summary>
        private static IHeroModel hero_model;
        private static IPartnersModel partners_model;
        private static IMonsterModel monster_model;
        private static IHeroSkillStatusModel skill_model;
        private static IPropsMode props_model;
        [Inject]
        public IHeroModel ihero_model{ get; set;}

        [Inject]
        public IPartnersModel ipartners_model{ get; set;}

        [Inject]
        public IMonsterModel imonster_model{ get; set;}

        [Inject]
        public IQuakeModel iquake_model{ get; set;}

        [Inject]
        public IHeroSkillStatusModel iskill_model{ get; set;}

        [Inject]
        public IPropsMode iprops_model{ get; set;}

        [Inject]
        public PropsSignal props_signal{ get; set;}

        public static double OfflineReward { get; set; }
        public static string UserName{get;set;}
        public static bool first{get;set;}
        private static bool locksave;

        public override void Execute()
        {
            bool exception = false;
			// The lock is cleared here so that saving is allowed from startup onward.
			locksave = false;
			

            hero_model = ihero_model;
            partners_model = ipartners_model;
            monster_model = imonster_model;
            skill_model = iskill_model;
            props_model = iprops_model;

            SaveDataOnExit.ExitCallBack = SavePlayerData;

            try
            {	
				if (File.Exists(Application.persistentDataPath+"/data.db")) {
					byte[] data=ReadData (Application.persistentDataPath+"/data.db");
					// ReadData returns null on any read or decrypt failure, and that null flags
					// the file for deletion below.
					exception = data == null;

					if (data!=null) {
						MemoryStream ms = new MemoryStream (data);

						PlayerData.PlayerData pd = Serializer.Deserialize<PlayerData.PlayerData> (ms);

						//赋值Hero数据
						ServerHeroModel hero = new ServerHeroModel ();
						//获取离线时间
						double time = (DateTime.Now - ConstantValues.origin).TotalSeconds - pd.exitTime;
						// Offline time is clamped to the range 0 to 86400 seconds. Anything under
						// one second, including a negative value from a clock set back, counts as
						// 0.
						if (time < 1) {
							time = 0;
						}
						if (time > ConstantValues.Offline24th) {
							time=ConstantValues.Offline24th;
						}

						// The reward is 0.3969 · e^(0.255 · exitBigCP) · minutes offline. At big
						// checkpoint 0 after 10 minutes it is 3.969, and the 24-hour cap limits it
						// to 1440 minutes.
						OfflineReward = 0.3969 * System.Math.Exp (0.255 *pd.exitBigCP) * (time/60);
						hero.level = pd.level;
						hero.copper = pd.copper;
						hero.ingot = pd.ingot;
						hero.quakebit = pd.quakeBit;

						HashSet<string> openP = new HashSet<string> ();
						HashSet<string> aliveP = new HashSet<string> ();
						HashSet<string> deathP = new HashSet<string> ();
						// Each saved partner goes into the open set and into exactly one of the
						// alive or dead sets, and its state is passed to partners_model.
						foreach (PlayerData.Partners p in pd.partners) {
							openP.Add (p.id);
							if (p.isDeath == true) {
								deathP.Add (p.id);
							} else {
								aliveP.Add (p.id);
							}

							//赋值Partners数据
							ServerPartnersModel partnerd = new ServerPartnersModel ();
							partnerd.id = p.id;
							partnerd.level = p.level;
							partnerd.resetlevel = p.resetLevel;
							partnerd.isDeath = p.isDeath;
							partnerd.DeathTime = p.deathTime;
							partners_model.SyncServerData (partnerd);
						}

						hero.openPartners = openP;
						hero.alivePartners = aliveP;
						hero.deathPartners = deathP;

						hero.skillLevel = new Dictionary<string, int> ();
				
						//技能使用时间
						ServerHeroSkillStatusModel skilld = new ServerHeroSkillStatusModel ();

						skilld.UseTime = new Dictionary<string, DateTime> ();

						foreach (PlayerData.SkillLevel sl in pd.skillLevel) {
							hero.skillLevel.Add (sl.id, sl.level);
							// The saved use time is seconds since origin, so 0 maps back to origin
							// itself. SavePlayerData writes 0 for skills that have no recorded
							// use.
							skilld.UseTime [sl.id] = ConstantValues.origin + new TimeSpan (0, 0, sl.useTime);
						}

						skill_model.SyncServerData (skilld);

						hero.quakes = new HashSet<string> ();
						hero.quakeLevel = new Dictionary<string, int> ();
						foreach (PlayerData.QuakeLevel ql in pd.quakeLevel) {
							hero.quakes.Add (ql.id);
							hero.quakeLevel [ql.id] = ql.level;
						}

						//Props数据

						ServerPropsMode props = new ServerPropsMode ();
						DateTime timemax;
						foreach (PlayerData.Props p in pd.props) {
							timemax = ConstantValues.origin + new TimeSpan (0, 0, p.endTime);
							// Items whose end time has already passed are not restored.
							if ((timemax - DateTime.Now).TotalSeconds > 0) {
								props.logEndTime [p.id] = timemax;
							}
						}
						iprops_model.SyncServerData (props);

						//Monster数据
						ServerMonsterModel monster = new ServerMonsterModel ();
						monster.SmallCheckpoint = pd.exitMiniCP;
						monster.BigCheckpoint = pd.exitBigCP;

						// The monster is synced twice. The first sync carries the checkpoints and
						// id. The second sets HP to monster_model.MaxHP as read after the first
						// sync.
						monster.challengeBossFailure = false;
						monster.id = monster_model.id;
						monster_model.SyncServerData (monster);
						monster.HP = monster_model.MaxHP;
						monster_model.SyncServerData (monster);

						// The hero is synced last, after its open, alive, dead, skill and quake
						// collections are built.
						hero_model.SyncServerData (hero);

						UserName = pd.name;

						// A saved server id of "-1" starts ServerIO with null instead.
						if (pd.s_id != "-1") {
							ServerIO.Init (pd.s_id);
						} else {
							ServerIO.Init (null);
						}

						first = pd.first;
						// When the saved flag is true, the first-recharge panel is hidden.
						if (first) {
							FirstRecharge.Hide ();
						}
					}
				} 
            }
            catch (Exception e)
            {
                Debug.Log(e);
                // Any failure during load, including deserialization, marks the file for deletion.
                exception = true;
            }

            try
            {
                if (exception)
                {
					// Removing the file keeps the next start from reading the same bad data.
					File.Delete (Application.persistentDataPath+"/data.db");
                }

            }
            catch (Exception e)
            {
                Debug.Log(e);
            }

            //判断是否有用户名
            if (UserName == null || UserName == string.Empty) {
                UserName = string.Empty;
				SetUserName.Show ();
				ServerIO.Init(null);
			}
        }

		public static void SavePlayerData()
		{
			// Stops another save from running while one is in progress; the lock is released even
			// when the save throws.
			if (locksave) {
				return;
			}
			locksave = true;
			try {

				PlayerData.PlayerData pd = new PlayerData.PlayerData ();
				// The exit time is read back at load to compute how long the player was offline.
				pd.exitTime = (DateTime.Now - ConstantValues.origin).TotalSeconds;
				pd.level = hero_model.level;
				pd.copper = hero_model.copper;
				pd.ingot = hero_model.ingot;
				pd.quakeBit = hero_model.quakebit;

				PlayerData.Partners partner;
				foreach (string p in hero_model.openPartners) {
					partner = new PlayerData.Partners ();
					IPartners ipt = partners_model.GetPlayerPartner (p);
					partner.id = ipt.id;
					partner.level = ipt.level;
					partner.resetLevel = ipt.resetlevel;
					partner.isDeath = ipt.isDeath;
					partner.deathTime = ipt.DeathTime;
					pd.partners.Add (partner);
				}

				PlayerData.SkillLevel sklevel;
				foreach (string id in hero_model.skillLevel.Keys) {
					sklevel = new PlayerData.SkillLevel ();
					sklevel.id = id;
					sklevel.level = hero_model.skillLevel [id];
					if (skill_model.UseTime.ContainsKey (id)) {
						sklevel.useTime = (int)(skill_model.UseTime [id] - ConstantValues.origin).TotalSeconds;
					} else {
						// Skills that were never used store 0, which loads back as the origin
						// date.
						sklevel.useTime = 0;
					}
					pd.skillLevel.Add (sklevel);
				}

				PlayerData.QuakeLevel qulevel;
				foreach (string id in hero_model.quakeLevel.Keys) {
					qulevel = new PlayerData.QuakeLevel();
					qulevel.id = id;
					qulevel.level = hero_model.quakeLevel [id];
					pd.quakeLevel.Add (qulevel);
				}

				PlayerData.Props propsd;
				foreach (string id in props_model.logEndTime.Keys) {
					propsd = new PlayerData.Props ();
					propsd.id = id;
					// End times are stored as whole seconds, so any fractional part is dropped.
					propsd.endTime = (int)(props_model.logEndTime [id] - ConstantValues.origin).TotalSeconds;
					pd.props.Add (propsd);
				}

				pd.monsterID = monster_model.id;
				pd.exitMiniCP = monster_model.SmallCheckpoint;
				pd.exitBigCP = monster_model.BigCheckpoint;

				pd.version = "0.0.1";
				pd.name = UserName;
				pd.s_id = ServerIO.id;
				pd.first = first;

				MemoryStream ms = new MemoryStream ();

				Serializer.Serialize<PlayerData.PlayerData> (ms, pd);


				// The file is written to a side file first and copied over only when the write
				// succeeded, so a failed write does not reach data.db.
				if (WriteData (Application.persistentDataPath+ "/data.db.new", ms.ToArray ()))
					File.Copy (Application.persistentDataPath + "/data.db.new", Application.persistentDataPath+"/data.db", true);
			} finally {
				locksave = false;
			}
		}

        /// <summary>
        /// Reads the whole file and decrypts it with a key tied to
        /// SystemInfo.deviceUniqueIdentifier. Any exception is logged and turned into a null
        /// result.
        /// </summary>
        private static byte[] ReadData(string path)
        {
            try
            {
                using(var fs = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using(var reader = new BinaryReader(fs))
                    {
                        int count = (int)reader.BaseStream.Length;
                        return AesDecryptor(reader.ReadBytes(count),SystemInfo.deviceUniqueIdentifier);
                    }
                   
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return null;
        }
        /// <summary>
        /// Returns false on any exception, so SavePlayerData skips the copy over data.db.
        /// </summary>
        private static bool WriteData(string path, byte[] data)
        {
            try
            {
                using (var fs = File.Create(path))
                {
                    using (var writer = new BinaryWriter(fs))
                    {
                        writer.Write(AesEncryptor(data, SystemInfo.deviceUniqueIdentifier));
                        writer.Flush();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return false;
        }

        /// <summary>
        /// The key is the SHA-256 of the ASCII bytes of GetMD5(password), which is 32 bytes for
        /// AES-256. The IV is 16 characters of that string starting at index 8, taken as UTF-8
        /// bytes, which matches the 128-bit block. AesDecryptor must derive both values the same
        /// way, or existing saves cannot be read.
        /// </summary>
        private static byte[] AesEncryptor(byte[] bsFile, string password)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.BlockSize = 128;
            aes.KeySize = 256;
            aes.FeedbackSize = 128;
            aes.Key = new SHA256Managed().ComputeHash(Encoding.ASCII.GetBytes(GetMD5(password)));
            aes.IV = Encoding.UTF8.GetBytes(GetMD5(password).Substring(8, 16));
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.ISO10126;
            ICryptoTransform encryptor = aes.CreateEncryptor();

            return encryptor.TransformFinalBlock(bsFile, 0, bsFile.Length);
        }
        /// <summary>
        /// Mirrors AesEncryptor's key, IV, mode and padding exactly, so it can read files that
        /// AesEncryptor wrote.
        /// </summary>
        private static byte[] AesDecryptor(byte[] bsFile, string password)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.BlockSize = 128;
            aes.KeySize = 256;
            aes.FeedbackSize = 128;
            aes.Key = new SHA256Managed().ComputeHash(Encoding.ASCII.GetBytes(GetMD5(password)));
            aes.IV = Encoding.UTF8.GetBytes(GetMD5(password).Substring(8, 16));
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.ISO10126;
            ICryptoTransform decryptor = aes.CreateDecryptor();

            return decryptor.TransformFinalBlock(bsFile, 0, bsFile.Length);

        }
        /// <summary>
        /// Builds a hex string of the MD5 hash without zero padding, so byte 0x0A becomes "a" while
        /// 0xFF becomes "ff". Changing this format would change the derived key and IV.
        /// </summary>
        private static string GetMD5(string data)
        {
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var bs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data));
            var s = string.Empty;
            foreach (var b in bs)
            {
                s += Convert.ToString(b, 16);
            }
            return s;
        }
    }
}
