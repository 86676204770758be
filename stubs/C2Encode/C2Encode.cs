// Stand-in for the native DVB-C2 encoder engine (the maker's, not available). It renders nothing:
// it only counts the frames of a run. The program never reaches it while the licence is refused.
public struct C2Encode
{
    public int m_NumFrames;     // frames to produce, 0 = until cancelled
    public int m_FramesDone;

    public void Configure(int numFrames)
    {
        m_NumFrames = numFrames;
        m_FramesDone = 0;
    }

    /// <summary>
    /// Produces the next frame; returns false on an encoding error.
    /// </summary>
    public bool EncodeFrame()
    {
        m_FramesDone++;
        return true;
    }
}
