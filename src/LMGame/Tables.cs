/*
 * Protobuf-net contracts for the exported tables. Each table class holds its rows in mSzDataList
 * under field number 1, and each row class maps its fields to fixed field numbers. The list starts
 * as an empty List, so a table read with no rows stays empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

// 导出的数据表 (Resources/Export/*.bytes): protobuf 合约, GameRes 通过反射读取每张表的 mSzDataList.
namespace LMGame
{
    [ProtoContract]
    public class Localization { [ProtoMember(1)] public List<LocalizationItem> mSzDataList { get; set; } = new List<LocalizationItem>(); }

    [ProtoContract]
    public class LocalizationItem { [ProtoMember(1)] public int mID; [ProtoMember(2)] public string mLanguage; }

    [ProtoContract]
    public class Language { [ProtoMember(1)] public List<LanguageItem> mSzDataList { get; set; } = new List<LanguageItem>(); }

    [ProtoContract]
    public class LanguageItem { [ProtoMember(1)] public int mID; [ProtoMember(2)] public string mValue; }

    [ProtoContract]
    public class RK { [ProtoMember(1)] public List<RKItem> mSzDataList { get; set; } = new List<RKItem>(); }

    [ProtoContract]
    public class RKItem
    {
        /// <summary>
        /// The ProtoMember numbers identify each value in the .bytes data. Renumbering a member, or
        /// reusing a number, stops existing exports from reading into the right fields.
        /// </summary>
        [ProtoMember(1)] public int mID;
        [ProtoMember(2)] public int mHeadIcon;
        [ProtoMember(3)] public string mFlag;
        [ProtoMember(4)] public string mName;
        [ProtoMember(5)] public int mScore;
    }

    [ProtoContract]
    public class Flag { [ProtoMember(1)] public List<FlagItem> mSzDataList { get; set; } = new List<FlagItem>(); }

    /// <summary>
    /// Unlike the other rows, a flag is keyed by a string mID.
    /// </summary>
    [ProtoContract]
    public class FlagItem { [ProtoMember(1)] public string mID; [ProtoMember(2)] public string mName; [ProtoMember(3)] public string mDes; }

    [ProtoContract]
    public class Sound { [ProtoMember(1)] public List<SoundItem> mSzDataList { get; set; } = new List<SoundItem>(); }

    [ProtoContract]
    public class SoundItem { [ProtoMember(1)] public int mID; [ProtoMember(2)] public string mValue; }
}
