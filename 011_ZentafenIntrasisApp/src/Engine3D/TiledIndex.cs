namespace AgisoftTiledIndex
{
    /// <summary>
    /// The index of a tiled model exported by Agisoft (doc.xml of a tiled archive): the transform
    /// of the model and the volume its tiles fill.
    /// </summary>
    public class TiledIndex
    {
        public double[] Transform { get; set; }
        public double[] VolumeOffset { get; set; }
        public double[] VolumeSize { get; set; }
    }
}
