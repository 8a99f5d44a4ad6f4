//Sustania: no ships of its own, runs the plain wave manager
public class WaveManagerTundra : WaveManager
{
}
