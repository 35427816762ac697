namespace Org.BouncyCastle.Utilities
{
    /// <summary>
    /// Lets a stateful object save and restore its state, so a caller can snapshot it with Copy and
    /// roll back with Reset.
    /// </summary>
    public interface IMemoable
    {
/**
         * Return a clone of this object.
         *
         * @return a copy of this memoable object.
         */
        IMemoable Copy();

        /**
         * Reset the this object to the state of the other.
         *
         * @param other an object originally {@link #copy() copied} from this object.
         */
        void Reset(IMemoable other);
    }
}
