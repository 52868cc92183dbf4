/// <summary>
/// The training tower a floor cell belongs to (TrainingLayerCell.trainingTower); nothing is read
/// from it.
/// </summary>
public class TrainingTower
{
    public TrainingTower()
    {
    }
}
