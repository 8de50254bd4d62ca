/*
 * Two records of a town user's displayed state: a full one, and a reduced one holding only class,
 * weapon, wing, avatar and position. Copy methods move values between them property by property.
 * CopyToAll overwrites every property of the receiver from another full record. The two CopyToInfo
 * overloads overwrite just the six shared properties and leave name, pet, guild and power as they
 * were.
 */
namespace server
{
    public class TownUserEntrance
    {
        public TownUserEntrance() { }

        /// <summary>
        /// Every property is virtual, so a subclass can override it, and the copy methods below
        /// assign through these properties and would run any override.
        /// </summary>
        public virtual string UserName
        { get; set; }
        public virtual byte UserClass
        { get; set; }
        public virtual short UserWeapon
        { get; set; }
        public virtual short UserWing
        { get; set; }
        public virtual short UserAvatar
        { get; set; }
        public virtual short UserPosx
        { get; set; }
        public virtual short UserPosy
        { get; set; }
        public virtual int PetCode
        { get; set; }
        public virtual byte PetClass
        { get; set; }
        public virtual byte PetEnchant
        { get; set; }
        public virtual byte PetTranscend
        { get; set; }
        public virtual long GuildIdx
        { get; set; }
        public virtual byte GuildFlag
        { get; set; }
        public virtual string GuildName
        { get; set; }
        public virtual int UserPower
        { get; set; }
        /// <summary>
        /// Copies all fifteen properties. UserName and GuildName are string references, so both
        /// records end up pointing at the same strings. A null info throws NullReferenceException
        /// on the first read, before any property changes.
        /// </summary>
        public void CopyToAll(TownUserEntrance info)
        {
            UserName        = info.UserName;
            UserClass       = info.UserClass;
            UserWeapon      = info.UserWeapon;
            UserWing        = info.UserWing;
            UserAvatar      = info.UserAvatar;
            UserPosx        = info.UserPosx;
            UserPosy        = info.UserPosy;
            PetCode         = info.PetCode;
            PetClass        = info.PetClass;
            PetEnchant      = info.PetEnchant;
            PetTranscend    = info.PetTranscend;
            GuildIdx        = info.GuildIdx;
            GuildFlag       = info.GuildFlag;
            GuildName       = info.GuildName;
            UserPower       = info.UserPower;
        }
        /// <summary>
        /// Example: the receiver has UserName "A" and UserPower 500, and info has UserPosx 10.
        /// Afterward UserPosx is 10 while UserName and UserPower stay unchanged.
        /// </summary>
        public void CopyToInfo(TownUserEntrance info)
        {
            UserClass       = info.UserClass;
            UserWeapon      = info.UserWeapon;
            UserWing        = info.UserWing;
            UserAvatar      = info.UserAvatar;
            UserPosx        = info.UserPosx;
            UserPosy        = info.UserPosy;
        }
        /// <summary>
        /// Same six properties as the other overload, read from a TownUserInfo, whose six
        /// properties are exactly the ones copied.
        /// </summary>
        public void CopyToInfo(TownUserInfo info)
        {
            UserClass       = info.UserClass;
            UserWeapon      = info.UserWeapon;
            UserWing        = info.UserWing;
            UserAvatar      = info.UserAvatar;
            UserPosx        = info.UserPosx;
            UserPosy        = info.UserPosy;
        }
    }
    public class TownUserInfo
    {
        public TownUserInfo() { }
        
        public virtual byte UserClass
        { get; set; }
        public virtual short UserWeapon
        { get; set; }
        public virtual short UserWing
        { get; set; }
        public virtual short UserAvatar
        { get; set; }
        public virtual short UserPosx
        { get; set; }
        public virtual short UserPosy
        { get; set; }
    }
}
