// The same blast, for props (layer 23).
public class Blast2 : Blast
{
}
