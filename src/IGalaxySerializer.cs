/// <summary>
/// Converts a Galaxy to a byte array and back again.
/// </summary>
public interface IGalaxySerializer {
	byte[] Serialize(Galaxy galaxy);
	Galaxy Deserialize(byte[] bytes);
}
