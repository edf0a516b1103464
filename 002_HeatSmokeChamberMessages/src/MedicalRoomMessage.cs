namespace HeatSmokeChamber.Messages
{
    public class MedicalRoomMessage
    {
        // no data
    }
}
