/*
 * Names the button sets a message can offer: Ok, Yes and No, or Ok and Cancel.
 */
namespace Modal
{
    public enum MessageType
    {
        Ok,
        YesNo,
        OkCancel
    }
}
