/*
 * Callback signature that hands over one CommunicationErrorArgument describing a failed
 * communication.
 */
namespace MatrixAdministrator
{
    public delegate void PageHandlerError(CommunicationErrorArgument e);
}
