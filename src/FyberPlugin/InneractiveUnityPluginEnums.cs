/*
 * Declares int-backed enums for user profile and connection attributes in the FyberPlugin
 * namespace, with no members beyond their values.
 */
using UnityEngine;

namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }

    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }

    public enum UserEducation
    {
        /// <summary>
        /// Because other comes first here, an unset UserEducation is other, not none.
        /// </summary>
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserMaritalStatus
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }

    public enum UserConnection
    {
        wifi,
        three_g
    }

}
