//Inferno: no ships of its own, runs the plain wave manager
public class WaveManagerDesert : WaveManager
{
}
