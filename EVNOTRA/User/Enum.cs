/*
 * Groups user-related enums as nested types inside a class named Enum, so code refers to them as
 * Enum.Level and so on; inside this namespace the unqualified name Enum means this class, not
 * System.Enum.
 */
using System;

namespace EVNOTRA.User
{
    public class Enum
    {
        public Enum()
        { }
        #region 数据的状态

        /// <summary>
        /// 是否可以通过
        /// </summary>
        public enum PassStatus
        {
            禁止通行=0,
            可以通行=1
        }

        public enum isEmailActive
        {
            未激活 = 0,
            已经激活 = 1
        }

        /// <summary>
        /// 是否可以永久保存cookie
        /// </summary>
        public enum IsSaveCookieForEver
        {
            /// <summary>
            /// The values are explicit, so the order the members are listed in does not change
            /// them.
            /// </summary>
            永久保存cookie=1,
            不永久保存cookie=0
        }

        #endregion
        #region 用户的权限级别

        /// <summary>
        /// Level values are not consecutive (0 to 4, then 500 and 999), so casting to int gives
        /// these exact numbers, not positions in the list.
        /// </summary>
        public enum Level {
            系统管理员=999,
            部门级别的管理员=500,
            Vip=4,
            高级会员或者金级会员=3, 
            中级会员或者银级会员=2, 
            普通会员=1, 
            访客=0 
        }

        #endregion 
        #region 用户性别

        public enum Gender { Unknown = 0, 女 = 1, 男 = 2 }

        #endregion

        #region 联合登录时用户来源

        public enum ComeFrom
        { 
            用户注册=0,             
            网上抓取 = 1,           
            管理员录入 = 2
        }

        #endregion             

        #region 创建新用户返回的枚举

        public enum CreateUserStatus
        {
            创建成功 = 1,
            未知原因导致创建失败 = 0,
            用户名已经存在 = 2,
            用户邮箱已经存在 = 3,
            用户格式不符合要求 = 4
        }
        #endregion
        #region 修改用户状态的枚举

        public enum UpdateUserInfoStatus 
        {
            修改成功 = 1,
            修改失败 = 0, 
            Email已存在 = 2,
            新旧密码不匹配=3
        }

        #endregion

        #region 用户登录返回状态枚举
        /// <summary>
        /// Here 0 means success, unlike CreateUserStatus and UpdateUserInfoStatus, where success is
        /// 1.
        /// </summary>
        public enum ValidateLogonType { 登录成功 = 0, 无此用户名 = 1, 密码错误 = 2, 未知错误 = 3 }

        #endregion
    }

 
}
