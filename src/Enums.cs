/*
 * Groups plain enumerations with no logic: account statuses, two sets of upper-case user field
 * names, and a three-value visit period. Each enum uses default int values assigned in declaration
 * order from zero, so a member's numeric value depends on its position. Inserting or reordering
 * members changes every value after it and breaks anything stored or compared as a number.
 * ToString returns a member's name exactly as spelled, so renaming a member changes that text too.
 */
namespace OKShared
{
    /// <summary>
    /// Static container only: the enums are nested, so outside code names them as
    /// Enums.AccountStatus, Enums.UserInfo and so on. AccountStatus holds 16 members, from Ready at
    /// 0 to OtherRestriction at 15, and default(AccountStatus), as in an unassigned field, reads as
    /// Ready.
    /// </summary>
    public static class Enums
    {
        //Статус учетной записи
        public enum AccountStatus
        {
            /// <summary>
            /// Готова
            /// </summary>
            Ready,
            /// <summary>
            /// В работе
            /// </summary>
            Work,
            /// <summary>
            /// Импорт
            /// </summary>
            Import,
            /// <summary>
            /// Экспорт
            /// </summary>
            Export,
            /// <summary>
            /// Зарегистрирована
            /// </summary>
            Registered,
            /// <summary>
            /// Краш
            /// </summary>
            Crash,
            /// <summary>
            /// Выключена
            /// </summary>
            Off,
            /// <summary>
            /// Подхожа для деклайна
            /// </summary>
            Good,
            /// <summary>
            /// Не работает
            /// </summary>
            Invalid,
            /// <summary>
            /// Проверить
            /// </summary>
            Check,
            /// <summary>
            /// Блокировка (Из-за почты)
            /// </summary>
            BanMail,
            /// <summary>
            /// Блокировка (Из-за номера телефона)
            /// </summary>
            BanSMS,
            /// <summary>
            /// Блокировка (Из-за 2FA)
            /// </summary>
            Ban2FA,
            /// <summary>
            /// Врменная блокировка
            /// </summary>
            BanTemp,
            /// <summary>
            /// Окончательная блокировка
            /// </summary>
            BanTotal,
            /// <summary>
            /// Ограничение функционала
            /// </summary>
            OtherRestriction
        }
        /// <summary>
        /// Thirty-eight names, every one of which also appears in UserInfo but at a different
        /// position. The same name therefore has different numbers in the two enums: AGE is 6 here
        /// and 1 in UserInfo. Casting one enum to the other by number does not keep the name, so
        /// converting between them has to go by name.
        /// </summary>
        public enum CurrentUserInfo
        {
            /// <summary>
            /// UID is first, so default(CurrentUserInfo) is UID.
            /// </summary>
            UID,
            LOCALE,
            FIRST_NAME,
            LAST_NAME,
            NAME,
            GENDER,
            AGE,
            BIRTHDAY,
            HAS_EMAIL,
            CURRENT_STATUS,
            CURRENT_STATUS_ID,
            CURRENT_STATUS_DATE,
            ONLINE,
            PHOTO_ID,
            PIC_1,
            PIC_2,
            PIC_3,
            PIC_4,
            PIC_5,
            PIC50X50,
            PIC128X128,
            PIC128MAX,
            PIC180MIN,
            PIC240MIN,
            PIC320MIN,
            PIC190X190,
            PIC640X480,
            PIC1024X768,
            EMAIL,
            LOCATION,
            INTERNAL_PIC_ALLOW_EMPTY,
            PIC_FULL,
            PIC_BASE,
            VIP,
            HAS_PHONE,
            PREMIUM,
            URL_PROFILE,
            URL_PROFILE_MOBILE
        }

        /// <summary>
        /// Holds 130 names kept in ASCII order, where an underscore sorts after letters, which is
        /// why PIC_1 follows PICWEBM. A name added in that order shifts every later value; for
        /// example, one added before AGE moves AGE from 1 to 2.
        /// </summary>
        public enum UserInfo
        {
            /// <summary>
            /// ACCESSIBLE is 0, so default(UserInfo) is ACCESSIBLE, not UID as in CurrentUserInfo.
            /// </summary>
            ACCESSIBLE,
            AGE,
            ALLOWS_ANONYM_ACCESS,
            ALLOWS_MESSAGING_ONLY_FOR_FRIENDS,
            ALLOW_ADD_TO_FRIEND,
            BADGE,
            BECOME_VIP_ALLOWED,
            BIO,
            BIRTHDAY,
            BLOCKED,
            BLOCKS,
            BLOCK_ON_DEMAND,
            BOOKMARKED,
            BUSINESS,
            CAN_USE_REFERRAL_INVITE,
            CAN_VCALL,
            CAN_VMAIL,
            CITY_OF_BIRTH,
            CLOSE_COMMENTS_ALLOWED,
            COMMON_FRIENDS_COUNT,
            CURRENT_LOCATION,
            CURRENT_STATUS,
            CURRENT_STATUS_DATE,
            CURRENT_STATUS_DATE_MS,
            CURRENT_STATUS_ID,
            CURRENT_STATUS_MOOD,
            CURRENT_STATUS_TRACK_ID,
            EMAIL,
            EXECUTOR,
            EXTERNAL_SHARE_LINK,
            FIRST_NAME,
            FIRST_NAME_INSTRUMENTAL,
            FOLLOWERS_COUNT,
            FORBIDS_MENTIONING,
            FRIEND,
            FRIENDS_COUNT,
            FRIEND_INVITATION,
            FRIEND_INVITE_ALLOWED,
            GENDER,
            GROUP_INVITE_ALLOWED,
            HAS_DAILY_PHOTO,
            HAS_EMAIL,
            HAS_GROUPS_TO_COMMENT,
            HAS_MODERATING_GROUPS,
            HAS_PHONE,
            HAS_PINNED_FEED,
            HAS_PRODUCTS,
            HAS_SERVICE_INVISIBLE,
            HOBBY_EXPERT,
            HOBBY_TOPIC,
            INTERNAL_PIC_ALLOW_EMPTY,
            INVITED_BY_FRIEND,
            IS_MERCHANT,
            LAST_NAME,
            LAST_NAME_INSTRUMENTAL,
            LAST_ONLINE,
            LAST_ONLINE_MS,
            LOCALE,
            LOCATION,
            LOCATION_OF_BIRTH,
            MODIFIED_MS,
            NAME,
            NAME_INSTRUMENTAL,
            NEW_USER,
            NN_PHOTO_SET_IDS,
            ODKL_BLOCK_REASON,
            ODKL_EMAIL,
            ODKL_LOGIN,
            ODKL_MOBILE,
            ODKL_MOBILE_ACTIVATION_DATE,
            ODKL_MOBILE_STATUS,
            ODKL_USER_OPTIONS,
            ODKL_USER_STATUS,
            ODKL_VOTING,
            ONLINE,
            PARTNER_LINK_CREATE_ALLOWED,
            PHOTO_ID,
            PIC1024X768,
            PIC128MAX,
            PIC128X128,
            PIC180MIN,
            PIC190X190,
            PIC224X224,
            PIC240MIN,
            PIC288X288,
            PIC320MIN,
            PIC50X50,
            PIC600X600,
            PIC640X480,
            PICGIF,
            PICMP4,
            PICWEBM,
            PIC_1,
            PIC_2,
            PIC_3,
            PIC_4,
            PIC_5,
            PIC_BASE,
            PIC_FULL,
            PIC_MAX,
            POSSIBLE_RELATIONS,
            PREMIUM,
            PRESENTS,
            PRIVATE,
            PROFILE_BUTTONS,
            PROFILE_COVER,
            PROFILE_PHOTO_SUGGEST_ALLOWED,
            PYMK_PIC224X224,
            PYMK_PIC288X288,
            PYMK_PIC600X600,
            PYMK_PIC_FULL,
            REF,
            REGISTERED_DATE,
            REGISTERED_DATE_MS,
            RELATIONS,
            RELATIONSHIP,
            RETURNING,
            SEND_MESSAGE_ALLOWED,
            SHORTNAME,
            SHOW_LOCK,
            SKILL,
            STATUS,
            TOTAL_PHOTOS_COUNT,
            /// <summary>
            /// By position UID is 123 here, while it is 0 in CurrentUserInfo.
            /// </summary>
            UID,
            UPDATE_PHOTOS_WITH_ME_CHECKED_TIME,
            URL_CHAT,
            URL_CHAT_MOBILE,
            URL_PROFILE,
            URL_PROFILE_MOBILE,
            VIP
        }
        /// <summary>
        /// Three periods with values Today 0, Yesterday 1 and Month 2; default(GuestVisitDate) is
        /// Today.
        /// </summary>
        public enum GuestVisitDate
        {
            Today,
            Yesterday,
            Month
        }
    }



}
