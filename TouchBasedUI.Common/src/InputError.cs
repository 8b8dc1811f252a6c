/*
 * Lists outcomes of input checks for user name, password and PIN.
 */
namespace TouchBasedUI.Common
{
    public enum InputError
    {
        /// <summary>
        /// As the first member, this has value zero, so a default InputError is InputErrorNo.
        /// </summary>
        InputErrorNo,
        InputErrorUserName,
        InputErrorPassword,
        InputErrorPasswordsDiffer,
        InputErrorPinCode
    }
}
