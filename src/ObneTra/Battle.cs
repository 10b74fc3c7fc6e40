/*
 * Decodes battle replays and formation data from byte buffers into plain record classes, finds
 * effect asset names for skills, states and base attacks, and runs small UI helpers that pin a
 * blood bar over a unit and fade a sprite. FightResult, Formation, FormationInfo and
 * FormationRoleInfo each read fields in a fixed order from a shared byte array and advance the
 * caller's offset by ref. One buffer can therefore hold several structures decoded back to back,
 * and any change to a field's order or width moves every later read. FightEffectMag is a lazily
 * created singleton that keeps three base attack effects and otherwise asks SkillEffectTable and
 * StateEffectTable, prefixing names with "effect/". MoveBloodBar must get its target and camera
 * through SetNpcObj before its per-frame positioning can run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObneTra
{
    /// <summary>
    /// One equipment entry of a fight, decoded by FightResult from 12 bytes as three Int32 values
    /// in the order type, ID, position.
    /// </summary>
    public class FightEquipment
    {
        public int mType;
        public int mID;
        public int mPosition;
         
    }

    /// <summary>
    /// One combatant, decoded by FightResult from 35 bytes: an Int32 ID, one byte each for job and
    /// gender, seven Int32 values from mWrapID through mSkillID, then a one-byte position. mJob,
    /// mGender and mPosition therefore only hold 0 to 255.
    /// </summary>
    public class FightRoleInfo
    {
        public int mID;
        public RoleJob mJob;
        public int mGender;
        public int mWrapID;
        public int mLevel;
        public int mLife;
        public int mCurLife;
        public int mBeginLife;
        public int mMorale;
        public int mSkillID;
        public int mPosition;
    }

    /// <summary>
    /// One state entry, decoded from 17 bytes: Int32 target index, Int32 state ID, a one-byte
    /// status (0 to 255), Int32 damage and Int32 current life.
    /// </summary>
    public class FightRecordStateInfo
    {
        public int mTargetIndex;
        public int mStateID;
        public int mStatus;
        public int mDamage;
        public int mCurLife;
    }

    /// <summary>
    /// One hit, decoded from 35 bytes. The two indexes are single bytes (0 to 255), and
    /// mIsParryCritical is read last, after the four life and morale values, not together with the
    /// other flags.
    /// </summary>
    public class FightRecordOneTarget
    {
        public int mSrcIndex;
        public int mDstIndex;
        public int mSkillID;
        public bool mIsCritical;
        public bool mIsDodge;
        public bool mIsBlock;
        public bool mIsParry;
        public int mDamage;
        public int mParryDamage;
        public int mSrcLife;
        public int mSrcMorale;
        public int mDstLife;
        public int mDstMorale;
        public bool mIsParryCritical;
    }

    /// <summary>
    /// An Int32 count followed by exactly that many FightRecord blocks in the stream.
    /// </summary>
    public class FightAttackRecord
    {
        public int mAttackNum;
        public List<FightRecord> mFightRecord;
    }

    /// <summary>
    /// The three counts are read first and the lists are then filled to match them, so after
    /// decoding mRecordNum equals mRecords.Count, and likewise for the two state lists.
    /// </summary>
    public class FightRecord
    {
        public int mRecordNum;
        public int mStateInfoBeforeSkillNum;
        public int mStateInfoNum;
        public List<FightRecordOneTarget> mRecords;
        public List<FightRecordStateInfo> mStateInfoBeforeSkill;
        public List<FightRecordStateInfo> mStateInfo;
        /// <summary>
        /// The lists are created here so the decoder can Add to them directly without null checks.
        /// </summary>
        public FightRecord()
        {
            mRecords = new List<FightRecordOneTarget>();
            mStateInfoBeforeSkill = new List<FightRecordStateInfo>();
            mStateInfo = new List<FightRecordStateInfo>();
        }
    };

    public class FightResult
    {
        public bool mIsSrcWin;
        public string mSrcName;
        public string mDstName;
        public int mSrcRoleNum;
        public int mDstRoleNum;
        public int mSrcEquipmentNum;
        public int mDstEquipmentNum;
        public int mFightRecordNum;
        public List<FightRoleInfo> mRoles;
        public List<FightEquipment> mSrcEquipments;
        public List<FightEquipment> mDstEquipments;
        public List<FightAttackRecord> mFightRecord;

        /// <summary>
        /// Reads from offset onward and leaves offset just past the last byte used, so the caller
        /// can continue decoding from there. A buffer shorter than the declared counts require
        /// makes the array indexing or BitConverter throw. Multi-byte values are read in the
        /// platform's byte order.
        /// </summary>
        public FightResult(byte[] data, ref int offset)
        {
            mRoles = new List<FightRoleInfo>();
            mSrcEquipments = new List<FightEquipment>();
            mDstEquipments = new List<FightEquipment>();
            mFightRecord = new List<FightAttackRecord>();

            // Only the exact byte value 1 reads as true; 0, 2 or any other value reads as false.
            // The same rule holds for every flag below.
            mIsSrcWin = (data[offset] == 1) ? true : false;
            offset += 1;

            // Fixed 64-byte UTF-8 field. Every NUL is removed, not only trailing ones, so a 5-byte
            // name padded with 59 NULs becomes a 5-byte string.
            mSrcName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;

            mDstName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;

            // The four counts are single bytes, so each side has at most 255 roles and 255
            // equipment entries.
            mSrcRoleNum = data[offset];
            offset += 1;

            mDstRoleNum = data[offset];
            offset += 1;

            mSrcEquipmentNum = data[offset];
            offset += 1;

            mDstEquipmentNum = data[offset];
            offset += 1;

            // Read as Int32. A zero or negative value skips the record loop entirely.
            mFightRecordNum = System.BitConverter.ToInt32(data, offset);
            offset += 4;


            // The stream order is source roles, source equipment, target roles, target equipment.
            // The 137-byte header ends first: with offset 0, three source roles (105 bytes) and
            // one source equipment (12 bytes), target roles start at 254. mRoles holds source
            // roles first, so indexes below mSrcRoleNum are the source side.
            for(int i = 0; i < mSrcRoleNum; i++)
            {
                FightRoleInfo role = new FightRoleInfo();
                role.mID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                // The byte is cast straight to RoleJob with no range check.
                role.mJob = (RoleJob)data[offset];
                offset += 1;
                role.mGender = data[offset];
                offset += 1;
                role.mWrapID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mLevel = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mCurLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mBeginLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mMorale = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mSkillID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mPosition = data[offset];
                offset += 1;

                mRoles.Add(role);
            }

            // 12 bytes per equipment entry.
            for(int i = 0; i < mSrcEquipmentNum; i++)
            {
                FightEquipment equipment = new FightEquipment();
                equipment.mType = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                equipment.mID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                equipment.mPosition = System.BitConverter.ToInt32(data, offset);
                offset += 4;

                mSrcEquipments.Add(equipment);
            }
            // Same 35-byte layout as the source loop; a change to either role loop must be made in
            // both.
            for (int i = 0; i < mDstRoleNum; i++)
            {
                FightRoleInfo role = new FightRoleInfo();
                role.mID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mJob = (RoleJob)data[offset];
                offset += 1;
                role.mGender = data[offset];
                offset += 1;
                role.mWrapID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mLevel = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mCurLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mBeginLife = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mMorale = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mSkillID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                role.mPosition = data[offset];
                offset += 1;

                mRoles.Add(role);
            }

            for (int i = 0; i < mDstEquipmentNum; i++)
            {
                FightEquipment equipment = new FightEquipment();
                equipment.mType = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                equipment.mID = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                equipment.mPosition = System.BitConverter.ToInt32(data, offset);
                offset += 4;

                mDstEquipments.Add(equipment);
            }

            // Each attack record is an Int32 attack count followed by that many FightRecord
            // blocks, each decoded in full before the next one starts.
            for(int i = 0; i < mFightRecordNum; i++)
            {
                FightAttackRecord attackRecord = new FightAttackRecord();
                attackRecord.mAttackNum = System.BitConverter.ToInt32(data, offset);
                offset += 4;
                attackRecord.mFightRecord = new List<FightRecord>();

                // Each FightRecord is a 12-byte header of three Int32 counts, then the target
                // blocks (35 bytes each), then the before-skill states, then the states (17 bytes
                // each). For example, 2 targets, 1 before-skill state and 0 states take 12 + 70 +
                // 17 = 99 bytes.
                for(int j = 0; j < attackRecord.mAttackNum; j++)
                {
                    FightRecord record = new FightRecord();
                    record.mRecordNum = System.BitConverter.ToInt32(data, offset);
                    offset += 4;

                    record.mStateInfoBeforeSkillNum = System.BitConverter.ToInt32(data, offset);
                    offset += 4;

                    record.mStateInfoNum = System.BitConverter.ToInt32(data, offset);
                    offset += 4;
                    
                    // All three counts are read before any body, so these three loops must stay in
                    // the same order as the counts.
                    for (int k = 0; k < record.mRecordNum; k++)
                    {
                        FightRecordOneTarget target = new FightRecordOneTarget();
                        target.mSrcIndex = data[offset];
                        offset += 1;
                        target.mDstIndex = data[offset];
                        offset += 1;
                        target.mSkillID = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mIsCritical = (data[offset] == 1) ? true : false;
                        offset += 1;
                        target.mIsDodge = (data[offset] == 1) ? true : false;
                        offset += 1;
                        target.mIsBlock = (data[offset] == 1) ? true : false;
                        offset += 1;
                        target.mIsParry = (data[offset] == 1) ? true : false;
                        offset += 1;
                        target.mDamage = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mParryDamage = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mSrcLife = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mSrcMorale = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mDstLife = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        target.mDstMorale = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        // Read after the morale values, which makes 35 bytes per target.
                        target.mIsParryCritical = (data[offset] == 1) ? true : false;
                        offset += 1;
                        record.mRecords.Add(target);
                    }

                    // The before-skill and later state entries share the 17-byte layout and differ
                    // only in the list they go into.
                    for (int k = 0; k < record.mStateInfoBeforeSkillNum; k++)
                    {
                        FightRecordStateInfo info = new FightRecordStateInfo();
                        info.mTargetIndex = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mStateID = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mStatus = data[offset];
                        offset += 1;
                        info.mDamage = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mCurLife = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        record.mStateInfoBeforeSkill.Add(info);
                    }
                    for (int k = 0; k < record.mStateInfoNum; k++)
                    {
                        FightRecordStateInfo info = new FightRecordStateInfo();
                        info.mTargetIndex = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mStateID = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mStatus = data[offset];
                        offset += 1;
                        info.mDamage = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        info.mCurLife = System.BitConverter.ToInt32(data, offset);
                        offset += 4;
                        record.mStateInfo.Add(info);
                    }
                    attackRecord.mFightRecord.Add(record);
                }
                mFightRecord.Add(attackRecord);
            }
        }

    }

    /// <summary>
    /// A nine-slot formation, decoded from 75 bytes: three Int32 header values, nine Int32 role
    /// IDs, then nine bytes each for locked, order and eye.
    /// </summary>
    public class FormationInfo
    {
        /// <summary>
        /// Only the role-ID loop uses this constant. The array sizes and the other three loops use
        /// the literal 9, so they must change together with it.
        /// </summary>
        public const int ROLE_IN_FORMATION_SIZE = 9;

        public int mFormationID;
        public int mFormationLevel;
        public int mAttackPriority;
        public int[] mRoles;
        public bool[] mLocked;
        public int[] mOrder;
        public bool[] mEye;
        public Dictionary<int, int> mRoleInFormation; // key:RoleID, value: mRoles Index

        public FormationInfo(byte[] data, ref int offset)
        {

            mFormationID = System.BitConverter.ToInt32(data, offset);
            offset += 4;
            mFormationLevel = System.BitConverter.ToInt32(data, offset);
            offset += 4;
            mAttackPriority = System.BitConverter.ToInt32(data, offset);
            offset += 4;

            mRoles = new int[9];
            mLocked = new bool[9];
            mOrder = new int[9];
            mEye = new bool[9];
            mRoleInFormation = new Dictionary<int, int>();


            for (int i = 0; i < ROLE_IN_FORMATION_SIZE; i++)
            {
                mRoles[i] = System.BitConverter.ToInt32(data, offset);
                offset += 4;

                // -1 marks an empty slot and is left out of the map. If one role ID is in two
                // slots, the later slot wins: ID 7 in slots 2 and 5 maps to 5.
                if (mRoles[i] != -1)
                {
                    mRoleInFormation[mRoles[i]] = i;
                }


            }

            // The three byte blocks come after the 36 role-ID bytes, in this order, one byte per
            // slot.
            for (int i = 0; i < 9; i++)
            {
                mLocked[i] = (data[offset] == 1) ? true : false;
                ++offset;
            }

            for (int i = 0; i < 9; i++)
            {
                // One byte per slot, so order values range from 0 to 255.
                mOrder[i] = data[offset];
                ++offset;
            }

            for (int i = 0; i < 9; i++)
            {
                mEye[i] = (data[offset] == 1) ? true : false;
                ++offset;
            }
        }
    }

    /// <summary>
    /// One role entry of a formation set, 8 bytes: an Int32 ID and an Int32 index.
    /// </summary>
    public class FormationRoleInfo
    {
        public int mID;
        public int mIndex;
        public FormationRoleInfo(byte[] data, ref int offset)
        {
            mID = System.BitConverter.ToInt32(data, offset);
            offset += 4;
            mIndex = System.BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// The header is 8 bytes: an Int32 current formation ID, then two Int16 counts. All role
    /// entries come before all formation entries. For example, 2 roles and 3 formations take 8 + 16
    /// + 225 = 249 bytes.
    /// </summary>
    public class Formation
    {
        public int mCurFormationID;
        public int mFormationRoleNum;
        public int mFormationNum;
        public List<FormationRoleInfo> mFormationRoles;
        public List<FormationInfo> mFormations;

        public Formation(byte[] data, ref int offset)
        {
            mCurFormationID = System.BitConverter.ToInt32(data, offset);
            offset += 4;

            // Int16 counts advance the offset by 2. A negative value skips its loop.
            mFormationRoleNum = System.BitConverter.ToInt16(data, offset);
            offset += 2;

            mFormationNum = System.BitConverter.ToInt16(data, offset);
            offset += 2;

            mFormationRoles = new List<FormationRoleInfo>();
            mFormations = new List<FormationInfo>();

            for (int i = 0; i < mFormationRoleNum; i++)
            {
                FormationRoleInfo roleInfo = new FormationRoleInfo(data, ref offset);
                mFormationRoles.Add(roleInfo);
            }

            for (int i = 0; i < mFormationNum; i++)
            {
                FormationInfo formation = new FormationInfo(data, ref offset);
                mFormations.Add(formation);
            }
        }

    }

    /// <summary>
    /// Two effect asset names, each with its anchor position and loop flag. The names are stored
    /// without the "effect/" prefix that the lookup methods add.
    /// </summary>
    public class EffectInfo
    {
        public eAttackType eAttackType; // 近战物理攻击 / 远程物理攻击 / 远程法术攻击 

        public string m_strAEffect;
        public eAEffectPos m_eAEffectPos;
        public bool m_bAEffectLoop;

        public string m_strDEffect;
        public eDEffectPos m_eDEffectPos;
        public bool m_bDEffectLoop;
    }

    public class FightEffectMag
    {
        /// <summary>
        /// Set by InitBaseEffect and read through IsInitBase.
        /// </summary>
        bool m_bInitBaseEffect = false;

        /// <summary>
        /// Order matters: GetBaseEffectInfo and GetBaseEffect index this list by the integer value
        /// of eAttackType, and entries are added as Near, Far_magic, Far_phy.
        /// </summary>
        List<EffectInfo> m_BaseEffect = new List<EffectInfo>();

        private static FightEffectMag mInstance = null;
        /// <summary>
        /// Created on first access. The constructor reads GameClient.Instance, so that must exist
        /// before this property is first used.
        /// </summary>
        public static FightEffectMag Instance
        {
            get
            {
                if (mInstance == null) mInstance = new FightEffectMag();
                return mInstance;
            }
        }

        /// <summary>
        /// The 3D flag is read only here, so the base effect set chosen at creation stays for the
        /// singleton's lifetime.
        /// </summary>
        private FightEffectMag()
        {
            // In 3D all three attack types use the same two assets anchored at the chest. The loop
            // flags keep their default of false.
            if (GameClient.Instance.isGame3D)
            {
                EffectInfo NearPhyInfo = new EffectInfo();
                NearPhyInfo.eAttackType = eAttackType.Near;
                NearPhyInfo.m_strAEffect = "BaseNearA.unity3D";
                NearPhyInfo.m_eAEffectPos = eAEffectPos.Chest;
                NearPhyInfo.m_strDEffect = "BaseNearD.unity3D";
                NearPhyInfo.m_eDEffectPos = eDEffectPos.Chest;
                m_BaseEffect.Add(NearPhyInfo);

                EffectInfo FarMagicInfo = new EffectInfo();
                FarMagicInfo.eAttackType = eAttackType.Far_magic;
                FarMagicInfo.m_strAEffect = "BaseNearA.unity3D";
                FarMagicInfo.m_eAEffectPos = eAEffectPos.Chest;
                FarMagicInfo.m_strDEffect = "BaseNearD.unity3D";
                FarMagicInfo.m_eDEffectPos = eDEffectPos.Chest;
                m_BaseEffect.Add(FarMagicInfo);

                EffectInfo FarPhyInfo = new EffectInfo();
                FarPhyInfo.eAttackType = eAttackType.Far_phy;
                FarPhyInfo.m_strAEffect = "BaseNearA.unity3D";
                FarPhyInfo.m_eAEffectPos = eAEffectPos.Chest;
                FarPhyInfo.m_strDEffect = "BaseNearD.unity3D";
                FarPhyInfo.m_eDEffectPos = eDEffectPos.Chest;
                m_BaseEffect.Add(FarPhyInfo);
            }
            else
            {
                // In 2D each attack type gets its own pair of assets, with the first effect
                // anchored at the weapon and the second at the chest.
                EffectInfo NearPhyInfo = new EffectInfo();
                NearPhyInfo.eAttackType = eAttackType.Near;
                NearPhyInfo.m_strAEffect = "Effects_02_37001.unity3D";
                NearPhyInfo.m_bAEffectLoop = false;
                NearPhyInfo.m_eAEffectPos = eAEffectPos.Weapon;
                NearPhyInfo.m_strDEffect = "Effects_02_37044.unity3D";
                NearPhyInfo.m_eDEffectPos = eDEffectPos.Chest;
                NearPhyInfo.m_bDEffectLoop = false;
                m_BaseEffect.Add(NearPhyInfo);

                EffectInfo FarMagicInfo = new EffectInfo();
                FarMagicInfo.eAttackType = eAttackType.Far_magic;
                FarMagicInfo.m_strAEffect = "Effects_02_37167.unity3D";
                FarMagicInfo.m_eAEffectPos = eAEffectPos.Weapon;
                FarMagicInfo.m_bAEffectLoop = false;
                FarMagicInfo.m_strDEffect = "Effects_02_37032.unity3D";
                FarMagicInfo.m_eDEffectPos = eDEffectPos.Chest;
                FarMagicInfo.m_bDEffectLoop = false;
                m_BaseEffect.Add(FarMagicInfo);

                EffectInfo FarPhyInfo = new EffectInfo();
                FarPhyInfo.eAttackType = eAttackType.Far_phy;
                FarPhyInfo.m_strAEffect = "Effects_02_37008.unity3D";
                FarPhyInfo.m_eAEffectPos = eAEffectPos.Weapon;
                FarPhyInfo.m_bAEffectLoop = false;
                FarPhyInfo.m_strDEffect = "Effects_02_37043.unity3D";
                FarPhyInfo.m_eDEffectPos = eDEffectPos.Chest;
                FarPhyInfo.m_bDEffectLoop = false;
                m_BaseEffect.Add(FarPhyInfo);
            }

        }

        /// <summary>
        /// True once InitBaseEffect has built its list.
        /// </summary>
        public bool IsInitBase()
        {
            return m_bInitBaseEffect;
        }

        /// <summary>
        /// Builds one download entry per non-empty effect name. The path joins the resource host
        /// with "effect/" and the file name. The entry name carries the same "effect/" prefix as
        /// the strings GetBaseEffect returns. Three base entries with two names each give six
        /// entries; in 3D the same two names appear three times each.
        /// </summary>
        public List<sDownloadInfo> InitBaseEffect()
        {
            List<sDownloadInfo> DownLoadInfo = new List<sDownloadInfo>();


            string ResPath = UnityNetWork.Instance.ResIPAddress + "effect/";

            foreach(EffectInfo info in m_BaseEffect)
            {
                if(info.m_strAEffect != string.Empty)
                {
                    sDownloadInfo p = new sDownloadInfo();
                    p.path = ResPath + info.m_strAEffect;
                    p.name = "effect/" + info.m_strAEffect;
                    p.type = eDownloadResType.T_GameObject;
                    p.callback = null;
                    DownLoadInfo.Add(p);
                }

                if (info.m_strDEffect != string.Empty)
                {
                    sDownloadInfo p = new sDownloadInfo();
                    p.path = ResPath + info.m_strDEffect;
                    p.name = "effect/" + info.m_strDEffect;
                    p.type = eDownloadResType.T_GameObject;
                    p.callback = null;
                    DownLoadInfo.Add(p);
                }
            }

            // Set as soon as the list is built. This method does not follow the downloads
            // themselves.
            m_bInitBaseEffect = true;
            return DownLoadInfo;
        }
        public GameObject GetEffect(int nId)
        {
            return null;
        }
        /// <summary>
        /// Returns "effect/"-prefixed names from one entry of the skill's table list, chosen by
        /// job: Assault or Frigate uses entry 0, Sniper entry 1, any other job entry 2. For
        /// example, a Sniper with three entries gets entry 1. An unknown skill, or a list too short
        /// for the job, gives an empty list, never null.
        /// </summary>
        public List<string> InitSkill(int nId, int job)
        {
            List<EffectInfo> skillEffectInfos = SkillEffectTable.Instance.GetEffectInfos(nId);
            List<string> effectPath = new List<string>();

            if(skillEffectInfos != null)
            {
                int InfoIndex = 3;
                RoleJob roleJob = (RoleJob)job;
                if (roleJob == RoleJob.RJ_Assault || roleJob == RoleJob.RJ_Frigate)
                {
                    InfoIndex = 1;
                }
                else if(roleJob == RoleJob.RJ_Sniper)
                {
                    InfoIndex = 2;
                }

                // InfoIndex is 1 to 3, so this check keeps the index InfoIndex - 1 inside the
                // list.
                if(skillEffectInfos.Count >= InfoIndex)
                {
                    EffectInfo effectInfo = skillEffectInfos[InfoIndex - 1];

                    if (effectInfo.m_strAEffect != string.Empty)
                    {
                        effectPath.Add("effect/" + effectInfo.m_strAEffect);
                    }

                    if (effectInfo.m_strDEffect != string.Empty)
                    {
                        effectPath.Add("effect/" + effectInfo.m_strDEffect);
                    }
                }




            }


            return effectPath;

       }

        /// <summary>
        /// Returns null when the skill has no state IDs, but an empty list when it has IDs and none
        /// of them resolve to an effect, so callers must handle both.
        /// </summary>
        public List<string> InitState(int nId)
        {
            List<int> StateIDs = SkillEffectTable.Instance.GetStateID(nId);

            if(StateIDs != null)
            {
                List<string> effectPath = new List<string>();
                foreach(int id in StateIDs)
                {
                    // A null effect name for a state ID is skipped, so the result can be shorter
                    // than StateIDs.
                    string effect = StateEffectTable.Instance.GetEffectInfo(id);
                    
                    if(effect != null)
                    {
                        effectPath.Add("effect/" + effect);
                    }
                }

                return effectPath;
            }

            return null;
        }

        /// <summary>
        /// Direct lookup in SkillEffectTable, with no "effect/" prefix added.
        /// </summary>
        public EffectInfo GetEffectInfo(int nId, eAttackType type)
        {
            return SkillEffectTable.Instance.GetEffectInfo(nId, type);
        }

        /// <summary>
        /// Needs (int)type to match the list order set in the constructor: Near at 0, Far_magic at
        /// 1, Far_phy at 2.
        /// </summary>
        public EffectInfo GetBaseEffectInfo(eAttackType type)
        {
            return m_BaseEffect[(int)type];
        }

        /// <summary>
        /// Returns the first or second effect name of the skill's entry for this attack type, with
        /// the "effect/" prefix. It returns string.Empty when there is no entry or the chosen name
        /// is empty.
        /// </summary>
        public string GetENameByID(int nId, eAttackType type, bool bIsAttack)
        {
            EffectInfo effectInfo = SkillEffectTable.Instance.GetEffectInfo(nId, type);
            if(effectInfo != null)
            {
                if(bIsAttack)
                {
                    if (effectInfo.m_strAEffect == string.Empty) return string.Empty;
                   return "effect/" + effectInfo.m_strAEffect;
                }
                else
                {
                    if (effectInfo.m_strDEffect == string.Empty) return string.Empty;
                    return "effect/" + effectInfo.m_strDEffect;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same result as GetENameByID but taken from the base list, indexed by (int)type as in
        /// GetBaseEffectInfo.
        /// </summary>
        public string GetBaseEffect(eAttackType type, bool bIsAccact)
        {
            EffectInfo info = m_BaseEffect[(int)type];
            if(bIsAccact)
            {
                if (info.m_strAEffect == string.Empty) return string.Empty;
                return "effect/" + info.m_strAEffect;
            }
            else
            {
                if (info.m_strDEffect == string.Empty) return string.Empty;
                return "effect/" + info.m_strDEffect;
            }
        }
    }

    /// <summary>
    /// Keeps a UI panel over a target object each frame and destroys its own GameObject once the
    /// target is gone.
    /// </summary>
    public class MoveBloodBar : MonoBehaviour
    {
        private GameObject mTarget;
        private UIPanel mPanel;
        private Camera mCamera;

        void Awake()
        {
            mTarget = null;
            mPanel = null;
            mCamera = null;
        }
        
        /// <summary>
        /// The panel is searched for once, among this object's children. This call must come before
        /// the first Update with a target, since SetPos uses mPanel and mTarget without null
        /// checks.
        /// </summary>
        public void SetNpcObj(GameObject target, Camera cam)
        {
            mTarget = target;
            mCamera = cam;
            
            mPanel = this.gameObject.GetComponentInChildren<UIPanel>();
        }
        
        /// <summary>
        /// Raises the target's world position, projects it to the screen, scales it by the UI
        /// camera's orthographic size, centers it on the screen and moves the panel there. If the
        /// camera is null, nothing changes.
        /// </summary>
        public void SetPos()
        {
            Vector3 NpcPos = mTarget.transform.position;
            // Upward shift in screen units, added after centering.
            float	fUpMoveVal = 8f;
            
            if(mCamera)
            {
                if(GameClient.Instance.isGame3D)
                {
                    Actor Owner = mTarget.GetComponentInChildren<Actor>();
                    // In 3D the target must have an Actor among its children; its height lifts the
                    // anchor.
                    NpcPos.y += Owner.height;
                }
                else
                {
                    // In 2D the lift grows with zoom: ActorZoom 1.2 gives 160 + 65 × 0.2 = 173.
                    NpcPos.y += 160f + 65f * (GameClient.Instance.ActorZoom - 1);
                }
                
                // A negative z means the point is behind the camera, which the branch below
                // handles.
                Vector3 v3Pos = mCamera.WorldToScreenPoint(NpcPos);
                v3Pos.x *= UIManager.Instance.UICamera.orthographicSize;
                v3Pos.y *= UIManager.Instance.UICamera.orthographicSize;

                mPanel.gameObject.transform.localScale = new Vector3(Global.ZoomVal, Global.ZoomVal, 1);

                if(v3Pos.z >= 0)
                {
                    // Outside Android the centered offset and the shift are also multiplied by
                    // Global.ZoomVal; on Android they are not.
                    if(!Global.IsAndroid)
                    {
                        mPanel.gameObject.transform.localPosition = new Vector3((v3Pos.x - Global.screenWidth * 0.5f) * Global.ZoomVal,
                                                                            (v3Pos.y - Global.screenHeight * 0.5f + fUpMoveVal) * Global.ZoomVal, 20f);	
                    }
                    else
                    {
                        mPanel.gameObject.transform.localPosition = new Vector3(v3Pos.x - Global.screenWidth * 0.5f,
                                                                                 v3Pos.y - Global.screenHeight * 0.5f + fUpMoveVal, 20f);
                    }
                }
                else
                {
                    // Points behind the camera park the panel far off screen instead of mirroring
                    // it onto the view.
                    mPanel.gameObject.transform.localPosition = new Vector3(-3000, -3000, 20f);
                }
            }
        }
        
        /// <summary>
        /// Unity's overloaded null check also treats a destroyed target as null, so the bar removes
        /// itself once its target is destroyed.
        /// </summary>
        void Update ()
        {
            if(mTarget != null)
            {
                SetPos();
            }
            else
            {
                if(this != null && this.gameObject != null)
                {
                    GameObject.Destroy(this.gameObject);
                }
            }
        }
    }
}

/// <summary>
/// Holds a reference to a blood bar GameObject on the object it is attached to.
/// </summary>
public class SaveBloodBar : MonoBehaviour
{
	 private GameObject mBloodBar;
  
     public GameObject BloodBar
     {
     	get{return mBloodBar;}
    	set{mBloodBar = value;}
     }
}

/// <summary>
/// Fades a UISprite on the same GameObject from opaque to transparent, starting a quarter second
/// after Start.
/// </summary>
public class SpriteAlpha : MonoBehaviour
{
    private float mfAlpha = 1f;
    private UISprite mSprite;
    private float mfStartTime;
    
    void Start ()
    {
        mSprite = this.gameObject.GetComponent<UISprite>();        
        mfStartTime = Time.time;
    }
    void Update ()
    {
        // Alpha drops by 0.02 each frame, not by elapsed time, so going from 1 to 0 takes about 50
        // frames: about 0.83 s at 60 fps. The color is forced to white.
        if((Time.time - mfStartTime > 0.25f) && (mfAlpha > 0))
        {
            mfAlpha -= 0.02f;
            mSprite.color = new Color(1f, 1f, 1f, mfAlpha);
        }
    }
}

namespace ObneTra
{
    /// <summary>
    /// Carries an ID, a map ID and a ShowFightResult for the duration of a callback, then passes
    /// itself back to GameClient.
    /// </summary>
    public class ShowFightResultHandler
    {
        public ulong mID;
        public int mOldMapID;
        public ShowFightResult mResult;
        public ShowFightResultHandler()
        {
            mID = 0;
            mOldMapID = 0;
        }
        /// <summary>
        /// The msg argument is ignored; only isFight and this handler are forwarded.
        /// </summary>
        public void onCallback( string msg, bool isFight)
        {
            GameClient.Instance.onShowFightResultCallback(isFight, this);
        }
        
    }

    /// <summary>
    /// Version, download URL and save destination for an update, defaulting to 0 and empty strings.
    /// </summary>
    public class UpdateInfo
    {
        public int ver = 0;
        public string downloadUrl = string.Empty;
        public string resSaveDst = string.Empty;
    }
}
