/*
 * Decodes game records (arena, tavern, training, items, skills, raids, destiny, friends and manor
 * data) from a byte array. Every class has one constructor that takes the array and a ref offset,
 * reads its fields in a fixed wire order and moves offset past each value, so that offset
 * afterwards points at whatever follows the record. Container records pass that same ref offset to
 * nested and list-element constructors, so nested data must lie in the buffer exactly where the
 * constructor calls for it. Counts are often read well before the lists they size. Multi-byte
 * values come from BitConverter in the host byte order, and a read past the end throws, leaving
 * the caller's offset wherever it had reached.
 */
using System;
using System.Collections.Generic;

namespace ObneTra {

    /// <summary>
    /// 竞技场玩家信息
    /// </summary>
    public class ArenaInfo {
        public int mMaxRank;
        public int mRank;
        public int mArenaWinNum;
        public int mArenaPoint;
        public int mTopArenaPlayerNum;
        public int mArenaPlayerNum;
        public int mLastArenaFightRecordNum;
        public int mGetRewardTime;
        public int mColddownLeft;
        public List<ArenaPlayerInfo> mTopArenaPlayer;
        public List<ArenaPlayerInfo> mArenaPlayer;
        public List<ArenaFightRecord> mLastArenaFightRecord;
        public ArenaRewardInfo mSelfReward;
        public ArenaRewardInfo mOtherReward;

        /// <summary>
        /// Reads a 20-byte header: two 2-byte ranks, a 4-byte win count, four single bytes, and two
        /// 4-byte values. It then reads two reward records, then the three lists. The whole
        /// record's length depends on the nested constructors, so the caller can only find the end
        /// through the advanced offset.
        /// </summary>
        public ArenaInfo(byte[] data, ref int offset) {
            // A 2-byte signed value is widened to int. Bytes 0x10 0x27 on a little-endian host
            // give 10000, while 0xFF 0xFF gives -1, not 65535.
            mMaxRank = BitConverter.ToInt16(data, offset);
            offset += 2;

            mRank = BitConverter.ToInt16(data, offset);
            offset += 2;

            mArenaWinNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The point value and the three counts are each one unsigned byte, so each lies in
            // 0–255.
            mArenaPoint = (int)data[offset];
            offset += 1;

            mTopArenaPlayerNum = (int)data[offset];
            offset += 1;

            mArenaPlayerNum = (int)data[offset];
            offset += 1;

            mLastArenaFightRecordNum = (int)data[offset];
            offset += 1;

            mGetRewardTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mColddownLeft = BitConverter.ToInt32(data, offset);
            offset += 4;

            // Both reward records sit between the counts and the lists those counts size, so these
            // two calls must stay before the loops. Moving them would read reward bytes as player
            // entries.
            mSelfReward = new ArenaRewardInfo(data, ref offset);
            mOtherReward= new ArenaRewardInfo(data, ref offset);

            // The lists are created before the loops, so a count of zero leaves an empty list,
            // never null.
            mTopArenaPlayer = new List<ArenaPlayerInfo>();
            mArenaPlayer = new List<ArenaPlayerInfo>();
            mLastArenaFightRecord = new List<ArenaFightRecord>();

            // All three loops share the same offset. Top players, then arena players, then fight
            // records must therefore follow one another in exactly this order.
            for (int i = 0; i < mTopArenaPlayerNum; ++i) {
                mTopArenaPlayer.Add(new ArenaPlayerInfo(data, ref offset));
            }

            for (int i = 0; i < mArenaPlayerNum; ++i) {
                mArenaPlayer.Add(new ArenaPlayerInfo(data, ref offset));
            }

            for (int i = 0; i < mLastArenaFightRecordNum; ++i) {
                mLastArenaFightRecord.Add(new ArenaFightRecord(data, ref offset));
            }
        }
    }

    /// <summary>
    /// 竞技场攻击结果
    /// </summary>
    public class ArenaAttackResult {
        public int mOk;
        public bool mWin;
        public int mRewardCredit;
        public int mRank;
        public int mArenaPlayerNum;
        public FightResult mFightResult;
        public List<ArenaPlayerInfo> mArenaPlayer;

        /// <summary>
        /// A 9-byte header is always consumed: a status byte, a win byte, a 4-byte credit, a 2-byte
        /// rank and a one-byte player count. The fight result and the player list follow only when
        /// the status byte equals 1.
        /// </summary>
        public ArenaAttackResult(byte[] data, ref int offset) {
            mOk = (int)data[offset];
            offset += 1;

            // Only byte value 1 maps to true. A value of 0, 2 or anything else gives false.
            mWin = data[offset] == 1 ? true : false;
            offset += 1;

            mRewardCredit = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRank = BitConverter.ToInt16(data, offset);
            offset += 2;

            // The count is stored even when the status is not 1. In that case it describes entries
            // that are never parsed.
            mArenaPlayerNum = (int)data[offset];
            offset += 1;

            // When mOk differs from 1, mFightResult and mArenaPlayer stay null and offset ends
            // right after the 9-byte header. Callers must check mOk before touching either field.
            if (mOk == 1) {
                mFightResult = new FightResult(data, ref offset);

                mArenaPlayer = new List<ArenaPlayerInfo>();
                for (int i = 0; i < mArenaPlayerNum; ++i) {
                    mArenaPlayer.Add(new ArenaPlayerInfo(data, ref offset));
                }
            }
        }
    }

    /// <summary>
    /// 酒馆角色
    /// </summary>
    public class TavernRole {
        public int mStatus;
        public int mRoleID;
        public int mLevel;
        public RoleJob mJob;
        public int mSkillID;
        public int mMaxLife;
        public int mCommand;
        public int mBlood;
        public int mWise;
        public int mMoney;
        public int mCredit;
        public bool mIsRecommended;
        public ItemType mItemType;
        public int mItemID;
        public int mItemCredit;
        public int mItemOwned;
        public string mDescription;

        /// <summary>
        /// Reads 53 fixed bytes, then a 2-byte text length and that many text bytes. A description
        /// of 12 UTF-8 bytes makes the record 53 + 2 + 12 = 67 bytes long.
        /// </summary>
        public TavernRole(byte[] data, ref int offset) {
            mStatus = (int)data[offset];
            offset += 1;

            mRoleID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;

            // The job is one byte cast directly to RoleJob with no range check, so an undefined
            // value is kept as a bare number.
            mJob = (RoleJob)data[offset];
            offset += 1;

            mSkillID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mMaxLife = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCommand = BitConverter.ToInt32(data, offset);
            offset += 4;

            mBlood = BitConverter.ToInt32(data, offset);
            offset += 4;

            mWise = BitConverter.ToInt32(data, offset);
            offset += 4;

            mMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCredit = BitConverter.ToInt32(data, offset);
            offset += 4;

            mIsRecommended = data[offset] == 1 ? true : false;
            offset += 1;

            // Unlike the job, the item type takes a full 4 bytes before the cast.
            mItemType = (ItemType)(BitConverter.ToInt32(data, offset));
            offset += 4;

            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemCredit = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemOwned = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The description is length-prefixed by a 2-byte signed byte count. A length of 0
            // gives an empty string. A negative length, or one running past the array, makes
            // GetString throw ArgumentOutOfRangeException.
            int num = (int)BitConverter.ToInt16(data, offset);
            offset += 2;
            mDescription = System.Text.Encoding.UTF8.GetString(data, offset, num);
            // Offset moves by the byte count, not the string length, because multi-byte UTF-8
            // characters make the decoded string shorter than its byte count.
            offset += num;
        }
    }

    /// <summary>
    /// 酒馆
    /// </summary>
    public class Tavern {
        public int mCurRoleNum;
        public int mMaxRoleNum;
        public int mCredit;
        public int mTavernRoleNum;
        public List<TavernRole> mTavernRoles;

        /// <summary>
        /// An 8-byte header comes first: two count bytes, a 4-byte credit and a 2-byte role count.
        /// Each TavernRole has a variable length because of its description, so the roles can only
        /// be located by parsing them one after another.
        /// </summary>
        public Tavern(byte[] data, ref int offset) {
            mCurRoleNum = (int)data[offset];
            offset += 1;

            mMaxRoleNum = (int)data[offset];
            offset += 1;

            mCredit = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The role count is a 2-byte signed value. A raw value above 0x7FFF reads as negative,
            // and the loop then adds no roles.
            mTavernRoleNum = (int)BitConverter.ToInt16(data, offset);
            offset += 2;

            mTavernRoles = new List<TavernRole>();
            for (int i = 0; i < mTavernRoleNum; ++i) {
                mTavernRoles.Add(new TavernRole(data, ref offset));
            }
        }
    }

    /// <summary>
    /// 角色培养信息
    /// </summary>
    public class RoleTrainInfo {
        public int mRoleIndex;
        public int mRoleID;
        public int mCommand;
        public int mBlood;
        public int mWise;
        public int mCulturedCommand;
        public int mCulturedBlood;
        public int mCulturedWise;
        public bool mIsCulturedCommandMax;
        public bool mIsCulturedBloodMax;
        public bool mIsCulturedWiseMax;
        public int mPropertyMax;
        public int mSophisticateNeedForCommand;
        public int mSophisticateNeedForBlood;
        public int mSophisticateNeedForWise;
        public int mGoldMoneyNeedForCommand;
        public int mGoldMoneyNeedForBlood;
        public int mGoldMoneyNeedForWise;
        public short mPercentForCommand;
        public short mPercentForBlood;
        public short mPercentForWise;
        public short mReincarnationNum;
        public short mLevel;
        public bool mCanReincarnation;
        public short mLevelLimitedForReincarnation;
        public int mPropertyLimitedForReincarnation;
        public int mPropertyLeftForReincarnation;
        public int mSophisticateNeedForReincarnationInfo;

        /// <summary>
        /// Not part of the binary layout; the constructor leaves it null.
        /// </summary>
        public string mShowName;

        /// <summary>
        /// Reads a fixed 88-byte record: eight 4-byte stats, three flag bytes, seven 4-byte costs
        /// and limits, five 2-byte values, a flag byte, a 2-byte level limit and three 4-byte
        /// values. Inserting or removing any read shifts every later field.
        /// </summary>
        public RoleTrainInfo(byte[] data, ref int offset) {
            mRoleIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRoleID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCommand = BitConverter.ToInt32(data, offset);
            offset += 4;

            mBlood = BitConverter.ToInt32(data, offset);
            offset += 4;

            mWise = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCulturedCommand = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCulturedBlood = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCulturedWise = BitConverter.ToInt32(data, offset);
            offset += 4;

            // Each max flag has its own byte, and only the value 1 counts as true.
            mIsCulturedCommandMax = data[offset] == 1 ? true : false;
            offset += 1;

            mIsCulturedBloodMax = data[offset] == 1 ? true : false;
            offset += 1;

            mIsCulturedWiseMax = data[offset] == 1 ? true : false;
            offset += 1;

            mPropertyMax = BitConverter.ToInt32(data, offset);
            offset += 4;

            mSophisticateNeedForCommand = BitConverter.ToInt32(data, offset);
            offset += 4;

            mSophisticateNeedForBlood = BitConverter.ToInt32(data, offset);
            offset += 4;

            mSophisticateNeedForWise = BitConverter.ToInt32(data, offset);
            offset += 4;

            mGoldMoneyNeedForCommand = BitConverter.ToInt32(data, offset);
            offset += 4;

            mGoldMoneyNeedForBlood = BitConverter.ToInt32(data, offset);
            offset += 4;

            mGoldMoneyNeedForWise = BitConverter.ToInt32(data, offset);
            offset += 4;

            // These five 2-byte values keep the short type. The 2-byte ranks in ArenaInfo, by
            // contrast, are widened to int.
            mPercentForCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            mPercentForBlood = BitConverter.ToInt16(data, offset);
            offset += 2;

            mPercentForWise = BitConverter.ToInt16(data, offset);
            offset += 2;

            mReincarnationNum = BitConverter.ToInt16(data, offset);
            offset += 2;

            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;

            mCanReincarnation = data[offset] == 1 ? true : false;
            offset += 1;

            mLevelLimitedForReincarnation = BitConverter.ToInt16(data, offset);
            offset += 2;

            mPropertyLimitedForReincarnation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mPropertyLeftForReincarnation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mSophisticateNeedForReincarnationInfo = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 道具使用返回信息
    /// </summary>
    public class ItemUseInfo {
        public bool mOk;
        public int mItemIndex;

        /// <summary>
        /// Reads 5 bytes: a success flag where only 1 is true, then a 4-byte item index.
        /// </summary>
        public ItemUseInfo(byte[] data, ref int offset) {
            mOk = data[offset] == 1 ? true : false;
            offset += 1;

            mItemIndex = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 道具添加信息
    /// </summary>
    public class ItemAddInfo {
        public ItemType mItemType;
        public int mItemID;
        public int mItemIndex;
        public int mItemNum;
        public int mItemPosition;

        /// <summary>
        /// Reads 20 bytes as five 4-byte fields. The item type is a full 4-byte value cast to
        /// ItemType, not a single byte.
        /// </summary>
        public ItemAddInfo(byte[] data, ref int offset) {
            mItemType = (ItemType)BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemPosition = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 合成材料
    /// </summary>
    public class CombineMaterialInfo {
        public int mItemID;
        public int mItemNum;
        public int mItemRealNum;
        public int mDungeonID;

        /// <summary>
        /// Reads four 4-byte fields, so each material takes exactly 16 bytes.
        /// </summary>
        public CombineMaterialInfo(byte[] data, ref int offset) {
            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            mItemRealNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            mDungeonID = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 道具合成信息
    /// </summary>
    public class CombineItemInfo {
        public int mMainItemIndex;
        public int mCombineItemIndex;
        public int mGoldMoneyNeed;
        public int mAllInOneGoldMoneyNeed;
        public int mOriginItemType;
        public int mOriginItemID;
        public int mTargetItemType;
        public int mTargetItemID;
        public bool mCanCombine;
        public int mMaterialNum;
        public List<CombineMaterialInfo> mMaterials;

        /// <summary>
        /// Reads a 34-byte header: eight 4-byte values, a flag and a count byte. Then come the
        /// materials at 16 bytes each, so with 3 materials the record spans 34 + 3 × 16 = 82 bytes.
        /// </summary>
        public CombineItemInfo(byte[] data, ref int offset) {
            mMainItemIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCombineItemIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mGoldMoneyNeed = BitConverter.ToInt32(data, offset);
            offset += 4;

            mAllInOneGoldMoneyNeed = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The origin and target types stay plain ints here and are not cast to ItemType as in
            // ItemAddInfo.
            mOriginItemType = BitConverter.ToInt32(data, offset);
            offset += 4;

            mOriginItemID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTargetItemType = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTargetItemID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCanCombine = data[offset] == 1 ? true : false;
            offset += 1;

            // The material count is one byte, which caps the list at 255 entries.
            mMaterialNum = (int)data[offset];
            offset += 1;

            mMaterials = new List<CombineMaterialInfo>();
            for (int i = 0; i < mMaterialNum; ++i) {
                mMaterials.Add(new CombineMaterialInfo(data, ref offset));
            }
        }
    }

    /// <summary>
    /// 使用金币信息
    /// </summary>
    public class UseGoldMoneyInfo {
        public int mGoldMoneyUsed;
        public int mNormal;
        public int mCritical;

        /// <summary>
        /// Reads 12 bytes as three 4-byte values.
        /// </summary>
        public UseGoldMoneyInfo(byte[] data, ref int offset) {
            mGoldMoneyUsed = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNormal = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCritical = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 修炼信息
    /// </summary>
    public class PracticeInfo {
        public bool mIsInPractice;
        public int mTimeLeft;
        public int mBuyNumLeft;
        public int mBuyNumTotal;
        public int mExp;

        /// <summary>
        /// Reads 17 bytes: an in-practice flag, then four 4-byte values for time left, purchases
        /// left, the purchase total and experience.
        /// </summary>
        public PracticeInfo(byte[] data, ref int offset) {
            mIsInPractice = data[offset] == 1 ? true : false;
            offset += 1;

            mTimeLeft = BitConverter.ToInt32(data, offset);
            offset += 4;

            mBuyNumLeft = BitConverter.ToInt32(data, offset);
            offset += 4;

            mBuyNumTotal = BitConverter.ToInt32(data, offset);
            offset += 4;

            mExp = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 角色技能信息
    /// </summary>
    public class RoleSkillInfo {
        public int mSkillID;
        public int mNextSkillID;
        public short mLevelLimitation;
        public int mSophisticateLimitation;
        public bool mCanUpgrade;

        public string mShowName;
        public string mDescription;

        /// <summary>
        /// Reads 15 bytes: two 4-byte skill ids, a 2-byte level limit, a 4-byte limit and an
        /// upgrade flag. The name and description are not in the buffer.
        /// </summary>
        public RoleSkillInfo(byte[] data, ref int offset) {
            mSkillID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextSkillID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mLevelLimitation = BitConverter.ToInt16(data, offset);
            offset += 2;

            mSophisticateLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCanUpgrade = data[offset] == 1 ? true : false;
            offset += 1;

            // Starting these as empty strings rather than null means ToString yields empty text
            // until a name is assigned.
            mShowName = string.Empty;
            mDescription = string.Empty;
        }

        /// <summary>
        /// Returns only the display name, so the object prints as an empty string until mShowName
        /// is set.
        /// </summary>
        public override string ToString() {
            return mShowName;
        }
    }

    /// <summary>
    /// 被动技能信息
    /// </summary>
    public class PassiveSkillInfo {
        public int mSkillID;
        public int mNextSkillID;
        public short mLevelLimitation;
        public int mSophisticateLimitation;
        public bool mCanUpgrade;

        public string mShowName;
        public string mDescription;

        /// <summary>
        /// Uses the same 15-byte layout and read order as RoleSkillInfo. The two are separate
        /// copies, so a layout change in one does not carry over to the other.
        /// </summary>
        public PassiveSkillInfo(byte[] data, ref int offset) {
            mSkillID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextSkillID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mLevelLimitation = BitConverter.ToInt16(data, offset);
            offset += 2;

            mSophisticateLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCanUpgrade = data[offset] == 1 ? true : false;
            offset += 1;

            mShowName = string.Empty;
            mDescription = string.Empty;
        }

        /// <summary>
        /// Returns only the display name, which is empty until assigned.
        /// </summary>
        public override string ToString() {
            return mShowName;
        }
    }

    /// <summary>
    /// 技能加强冷却
    /// </summary>
    public class UpgradeSkillColddown {
        public int mColddown;
        public bool mCanStrengthen;

        /// <summary>
        /// Reads 5 bytes: a 4-byte cooldown, then a flag where only 1 means true.
        /// </summary>
        public UpgradeSkillColddown(byte[] data, ref int offset) {
            mColddown = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCanStrengthen = data[offset] == 1 ? true : false;
            offset += 1;
        }
    }

    /// <summary>
    /// 角色培养结果
    /// </summary>
    public class CTrainResult {
        public RoleCTrainResult mResult;
        public int mRoleServerIndex;
        public int[] mNewPlusValue;

        /// <summary>
        /// Reads 17 bytes: a result byte cast unchecked to RoleCTrainResult, a 4-byte role index,
        /// then exactly three 4-byte values.
        /// </summary>
        public CTrainResult(byte[] data, ref int offset) {
            mResult = (RoleCTrainResult)data[offset];
            offset += 1;

            mRoleServerIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The count of three is fixed by the layout, not read from the buffer. Changing it
            // changes how many bytes are consumed.
            mNewPlusValue = new int[3];
            for (int i = 0; i < 3; ++i) {
                mNewPlusValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }
        }
    }

    /// <summary>
    /// 角色培养确认结果
    /// </summary>
    public class CTrainApplyResult {
        public bool mOk;
        public int mRoleServerIndex;
        public int[] mNewPlusValue;

        /// <summary>
        /// Has the same 17-byte shape as CTrainResult, but the first byte is a flag where only 1
        /// means true.
        /// </summary>
        public CTrainApplyResult(byte[] data, ref int offset) {
            mOk = data[offset] == 1 ? true : false;
            offset += 1;

            mRoleServerIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNewPlusValue = new int[3];
            for (int i = 0; i < 3; ++i) {
                mNewPlusValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }
        }
    }

    /// <summary>
    /// 角色符石培养信息
    /// </summary>
    public class RoleCTrainInfo {
        public int mRoleServerIndex;
        public int mRoleID;
        public int[] mBaseValue;
        public int[] mPrePlusValue;
        public int[] mLastPlusValue;
        public int[] mMaxPlusValue;
        public int mNeedMoney;

        /// <summary>
        /// Reads 60 bytes: two 4-byte ids, four arrays of three 4-byte values (48 bytes), then a
        /// 4-byte cost.
        /// </summary>
        public RoleCTrainInfo(byte[] data, ref int offset) {
            mRoleServerIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRoleID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mBaseValue = new int[3];
            // Each loop is bounded by the array's Length, so resizing an array here also changes
            // how many bytes are read.
            for (int i = 0; i < mBaseValue.Length; ++i) {
                mBaseValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }

            mPrePlusValue = new int[3];
            for (int i = 0; i < mPrePlusValue.Length; ++i) {
                mPrePlusValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }

            mLastPlusValue = new int[3];
            for (int i = 0; i < mLastPlusValue.Length; ++i) {
                mLastPlusValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }

            mMaxPlusValue = new int[3];
            for (int i = 0; i < mMaxPlusValue.Length; ++i) {
                mMaxPlusValue[i] = BitConverter.ToInt32(data, offset);
                offset += 4;
            }

            mNeedMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 角色符石培养选项
    /// </summary>
    public class RoleCTrainOption {
        public int mNeedGoldMoney;
        public int mNeedVipLevel;

        /// <summary>
        /// Reads 4 bytes: two 2-byte signed values widened to int, so 0xFFFF reads as -1.
        /// </summary>
        public RoleCTrainOption(byte[] data, ref int offset) {
            mNeedGoldMoney = BitConverter.ToInt16(data, offset);
            offset += 2;

            mNeedVipLevel = BitConverter.ToInt16(data, offset);
            offset += 2;
        }
    }

    /// <summary>
    /// 角色符石培养
    /// </summary>
    public class CTrainInfo {
        public List<RoleCTrainOption> mGoldMoneyOption;
        public List<RoleCTrainInfo> mCTrainInfo;

        /// <summary>
        /// Both counts come first, then all options, then all roles. With 2 options and 3 roles the
        /// record is 2 + 2 × 4 + 3 × 60 = 190 bytes.
        /// </summary>
        public CTrainInfo(byte[] data, ref int offset) {
            int num = 0;
            int totalRoleNum = 0;

            // Both counts are single bytes in 0–255. They are held in locals, so neither count is
            // kept on the object apart from the list sizes.
            num = (int)data[offset];
            offset += 1;

            totalRoleNum = (int)data[offset];
            offset += 1;

            mGoldMoneyOption = new List<RoleCTrainOption>();
            for (int i = 0; i < num; ++i) {
                mGoldMoneyOption.Add(new RoleCTrainOption(data, ref offset));
            }

            mCTrainInfo = new List<RoleCTrainInfo>();
            for (int i = 0; i < totalRoleNum; ++i) {
                mCTrainInfo.Add(new RoleCTrainInfo(data, ref offset));
            }
        }
    }

    /// <summary>
    /// 扫荡结果中的战斗结果
    /// </summary>
    public class RaidsFightResult {
        public int mRewardMoney;
        public int mRewardExperience;
        public int mRewardSophisticate;
        public int mRewardCredit;
        public int mRewardSoul;
        public int mRewardItemNum;
        public List<DungeonRewardItem> mItems;

        /// <summary>
        /// Reads a 21-byte header (five 4-byte rewards and a one-byte item count), then that many
        /// reward items, in order, from the shared offset.
        /// </summary>
        public RaidsFightResult(byte[] data, ref int offset) {
            mRewardMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRewardExperience = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRewardSophisticate = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRewardCredit = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRewardSoul = BitConverter.ToInt32(data, offset);
            offset += 4;

            mRewardItemNum = (int)data[offset];
            offset += 1;

            mItems = new List<DungeonRewardItem>();
            for (int i = 0; i < mRewardItemNum; ++i) {
                mItems.Add(new DungeonRewardItem(data, ref offset));
            }
        }
    }

    /// <summary>
    /// 角色扫荡结果
    /// </summary>
    public class RaidsResult {
        public RaidsDungeonResult mResult;
        public bool mAutoSellItem;
        public int mEnemyNum;
        public List<RaidsFightResult> mRewardInfo;
        public DungeonResult mDungeonResult;

        /// <summary>
        /// Reads a 3-byte header: a result byte cast to RaidsDungeonResult, an auto-sell flag and
        /// an enemy count.
        /// </summary>
        public RaidsResult(byte[] data, ref int offset) {
            mResult = (RaidsDungeonResult)data[offset];
            offset += 1;

            mAutoSellItem = data[offset] == 1 ? true : false;
            offset += 1;

            mEnemyNum = (int)data[offset];
            offset += 1;

            // The list is created before the status test. On a failed result it is therefore empty
            // rather than null, unlike the player list in ArenaAttackResult, while mDungeonResult
            // stays null.
            mRewardInfo = new List<RaidsFightResult>();
            mDungeonResult = null;

            // Only RDR_Ok reads further. Any other result leaves offset just after the 3-byte
            // header.
            if (mResult == RaidsDungeonResult.RDR_Ok) {
                for (int i = 0; i < mEnemyNum; ++i) {
                    mRewardInfo.Add(new RaidsFightResult(data, ref offset));
                }

                // The dungeon result follows every per-enemy entry, so it must be read after the
                // loop.
                mDungeonResult = new DungeonResult(data, ref offset);
            }
        }
    }

    /// <summary>
    /// 角色宿命详情
    /// </summary>
    public class RoleDestinyDetail {
        public int mRoleIndex;
        public int mDestinyOpened;
        public int mItemNum;
        public List<Item> mDestiny;
        public List<int> mDestinyOpenLevel;

        /// <summary>
        /// Reads a 7-byte header (a 4-byte role index and three single bytes), then the items, then
        /// one byte per open level.
        /// </summary>
        public RoleDestinyDetail(byte[] data, ref int offset) {
            int destinyOpenNum = 0;

            mRoleIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mDestinyOpened = (int)data[offset];
            offset += 1;

            // This count is read before mItemNum, but it sizes the level bytes that come after all
            // the items. The reads must stay in this order.
            destinyOpenNum = (int)data[offset];
            offset += 1;

            mItemNum = (int)data[offset];
            offset += 1;

            mDestiny = new List<Item>();
            mDestinyOpenLevel = new List<int>();
            for (int i = 0; i < mItemNum; ++i) {
                mDestiny.Add(new Item(data, ref offset));
            }

            // Each open level is one byte in 0–255. With 2 items and 3 levels, the record ends
            // with the 3 level bytes after both items.
            for (int i = 0; i < destinyOpenNum; ++i) {
                mDestinyOpenLevel.Add((int)data[offset]);
                offset += 1;
            }
        }
    }

    /// <summary>
    /// 服务器端对升星操作的基本检查结果
    /// </summary>
    public class UpgradeDestinyInfo {
        public DestinyUpgradeResult mCanUpgrade;
        public int mItemIndex;
        public int mDstID;
        public short mLevelLimitation;
        public int mDestinyFragmentNeed;

        /// <summary>
        /// Reads 15 bytes: a result byte cast to DestinyUpgradeResult, two 4-byte values, a 2-byte
        /// level limit kept as short, and a 4-byte fragment count.
        /// </summary>
        public UpgradeDestinyInfo(byte[] data, ref int offset) {
            mCanUpgrade = (DestinyUpgradeResult)data[offset];
            offset += 1;

            mItemIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mDstID = BitConverter.ToInt32(data, offset);
            offset += 4;

            mLevelLimitation = BitConverter.ToInt16(data, offset);
            offset += 2;

            mDestinyFragmentNeed = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 友人信息
    /// </summary>
    public class PlayerFriendInfo {
        public int mIndex;
        public bool mIsOnline;
        public string mName;
        public int mGender;
        public RoleJob mJob;
        public short mLevel;
        public short mMapID;

        /// <summary>
        /// Reads 75 bytes: a 4-byte index, an online flag, a 64-byte name, gender and job bytes, a
        /// 2-byte level and a 2-byte map id.
        /// </summary>
        public PlayerFriendInfo(byte[] data, ref int offset) {
            mIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mIsOnline = data[offset] == 1 ? true : false;
            offset += 1;

            // The name is a fixed 64-byte field decoded as UTF-8. Replace strips every NUL
            // character, including padding and any NUL inside the text. Offset moves by 64
            // regardless of how long the name is.
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;

            // Gender is kept as a raw byte value in 0–255.
            mGender = (int)data[offset];
            offset += 1;

            mJob = (RoleJob)data[offset];
            offset += 1;

            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;

            mMapID = BitConverter.ToInt16(data, offset);
            offset += 2;
        }
    }

    /// <summary>
    /// 田庄信息
    /// </summary>
    public class ManorInfo {
        public ManorType mType;
        public short mLevel;
        public int mProductivity;
        public int mProductivityLimitation;
        public int mProductivityPerTime;
        public int mProductivityTime;
        public int mCapacity;
        public int mCapacityLimitation;
        public int mUpgradeColddown;
        public int mUpgradeMoney;
        public int mUpgradeGoldMoney;
        public int mSellPrice;
        public int mTimeLeft;
        public int mCurProductivityLimitation;
        public int mCurProductivityPerTime;
        public int mCurProductivityTime;
        public int mCurCapacityLimitation;
        public int mNextProductivityLimitation;
        public int mNextProductivityPerTime;
        public int mNextProductivityTime;
        public int mNextCapacityLimitation;
        public int mPriceNormal;
        public int mPricePlayer;
        public int mPriceHot;
        public int mPriceVip;
        public int mUpgradeColddownNeed;
        public ManorQuality mQuality;
        public int mQualityUpgradeGoldMoney;
        public int mQualityRadio;

        /// <summary>
        /// Reads 108 bytes: a type byte, a 2-byte level, twenty-four 4-byte values, a quality byte
        /// and two more 4-byte values.
        /// </summary>
        public ManorInfo(byte[] data, ref int offset) {
            mType = (ManorType)data[offset];
            offset += 1;

            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;

            mProductivity = BitConverter.ToInt32(data, offset);
            offset += 4;

            mProductivityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mProductivityPerTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mProductivityTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCapacity = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCapacityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeColddown = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeGoldMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mSellPrice = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTimeLeft = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCurProductivityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCurProductivityPerTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCurProductivityTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mCurCapacityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextProductivityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextProductivityPerTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextProductivityTime = BitConverter.ToInt32(data, offset);
            offset += 4;

            mNextCapacityLimitation = BitConverter.ToInt32(data, offset);
            offset += 4;

            mPriceNormal = BitConverter.ToInt32(data, offset);
            offset += 4;

            mPricePlayer = BitConverter.ToInt32(data, offset);
            offset += 4;

            mPriceHot = BitConverter.ToInt32(data, offset);
            offset += 4;

            mPriceVip = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeColddownNeed = BitConverter.ToInt32(data, offset);
            offset += 4;

            // The quality byte sits 99 bytes into the record, and the two 4-byte values after it
            // start at 100 and 104. Any change to the earlier fields shifts all three.
            mQuality = (ManorQuality)data[offset];
            offset += 1;

            mQualityUpgradeGoldMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mQualityRadio = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 经商信息
    /// </summary>
    public class ManorTradingInfo {
        public bool mCanTrade;
        public short mLevel;
        public int mTradingVolume;
        public int mTradingColddownNeed;
        public int mTradingColddown;
        public int mTradingNum;
        public int mTradingMaxNum;
        public int mUpgradeColddown;
        public int mUpgradeMoney;
        public int mUpgradeGoldMoney;

        /// <summary>
        /// Reads 35 bytes: a trade flag, a 2-byte level, then eight 4-byte values.
        /// </summary>
        public ManorTradingInfo(byte[] data, ref int offset) {
            mCanTrade = data[offset] == 1 ? true : false;
            offset += 1;

            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;

            mTradingVolume = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTradingColddownNeed = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTradingColddown = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTradingNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            mTradingMaxNum = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeColddown = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeMoney = BitConverter.ToInt32(data, offset);
            offset += 4;

            mUpgradeGoldMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }

    /// <summary>
    /// 田庄偷菜好友信息
    /// </summary>
    public class ManorFriendInfo {
        public string mName;
        public HotType mPlayerHotType;
        public bool mIsOnline;
        public bool mCanPickup;
        public int mPlayerIndex;

        /// <summary>
        /// Reads 71 bytes: a 64-byte NUL-stripped UTF-8 name, a hot-type byte, an online flag, a
        /// pickup flag and a 4-byte player index.
        /// </summary>
        public ManorFriendInfo(byte[] data, ref int offset) {
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;

            // The byte is cast unchecked, so values outside the named HotType members are kept as
            // bare numbers.
            mPlayerHotType = (HotType)data[offset];
            offset += 1;

            mIsOnline = data[offset] == 1 ? true : false;
            offset += 1;

            mCanPickup = data[offset] == 1 ? true : false;
            offset += 1;

            mPlayerIndex = BitConverter.ToInt32(data, offset);
            offset += 4;
        }

        /// <summary>
        /// Builds the name, then an optional hot label, then an online or offline label. Only
        /// HT_Iron, HT_Wood and HT_Material add a hot label, and any other value adds nothing. A
        /// friend with HT_Wood who is offline gets the name, the wood label and the offline label,
        /// in that order.
        /// </summary>
        public override string ToString() {
            string hotTypeString = string.Empty;
            switch (mPlayerHotType) {
                case HotType.HT_Iron:
                    hotTypeString = "(热卖铁矿)";
                    break;
                case HotType.HT_Wood:
                    hotTypeString = "(热卖木材)";
                    break;
                case HotType.HT_Material:
                    hotTypeString = "(热卖杂材)";
                    break;
            }

            return mName + hotTypeString + (mIsOnline?"(在线)":"(离线)");
        }
    }
}
