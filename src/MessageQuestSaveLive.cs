/*
 * Defines the request that saves a finished quest live. The caller fills a MessageSendData with
 * the stage, a transaction id, score figures, achievement data and several youkai id arrays, and
 * the constructor stores it as the base SendData for the quest/save_live route. MessageReceiveData
 * gives the response shape: updated user data, items, youkais, medals, music and stage lists, drop
 * and achievement rewards, and a music result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageQuestSaveLive : Message
{
    /// <summary>
    /// onFinished defaults to null, so a caller may build this message without a completion
    /// callback.
    /// </summary>
    internal MessageQuestSaveLive(MessageQuestSaveLive.MessageSendData sendData, Message.FinishedCallback onFinished = null) : base(onFinished)
    {
        base.SendData = sendData;
    }

    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/quest/save_live";

    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int stage_id;

        internal string transaction_id;

        internal int music_mode;

        internal int music_score_id;

        internal int result;

        internal int appeal_count;

        internal int appeal_power;

        /// <summary>
        /// Yes/no style fields here, such as is_full_hp, are typed int rather than bool, so this
        /// class holds whatever integer the caller assigns.
        /// </summary>
        internal int is_full_hp;

        public int is_full_combo;

        internal Achievement achievements;

        internal int[] user_youkai_ids;

        internal int[] audience_youkai_ids;

        internal int[] audience_youkai_levels;

        internal int[] audience_youkai_after_hps;

        internal int[] drop_item_ids;

        internal int remaining_hp;

        internal int is_no_audienceyoukai_damage;

        internal int super_damage_count;

        internal int is_no_miss;

        internal int is_no_horizontal_filck;

        internal int is_no_appeal_skill;

        internal int big_damage_count;
    }

    [Serializable]
    internal class MessageReceiveData : DataBasis
    {
        internal readonly UserData user;

        internal readonly List<UserItem> user_items;

        internal readonly List<UserYoukai> user_youkais;

        internal readonly List<UserMedal> user_medals;

        internal readonly List<UserMusic> user_musics;

        internal readonly List<UserMusicScore> user_music_scores;

        internal readonly List<UserDeliveryItem> user_delivery_items;

        internal readonly List<MedalItem> medal_items;

        internal readonly List<UserDropItem> drop_items;

        internal readonly List<UserDropItem> achieve_items;

        internal readonly List<UserArea> user_areas;

        internal readonly List<UserStage> user_stages;

        internal readonly UserMusicResult user_music_result;
    }
}
