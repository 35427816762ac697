/*
 * Kinds of role-data upload event; UPLOAD_NONE is zero and the other seven count up from one.
 */
namespace AltaRix
{
    public enum UploadRoleData_State
    {
        UPLOAD_NONE = 0x00,
        UPLOAD_CREATE_ROLE,
        UPLOAD_LOGIN_GAME,
        UPLOAD_EXIT_GAME,
        UPLOAD_LEVELUP,
        UPLOAD_PAY,
        UPLOAD_PASS_RECORD,
        UPLOAD_RENAME,
    }
}
