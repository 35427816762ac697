/*
 * State machine messages; MaxID is 2, the number of messages.
 */
namespace GALSATIX
{
    public enum eFMSMessageID
    {
        NitroUsed = 0x00,
        AIObstacleAvoidanceFinished,
        MaxID,
    }
}
