// Stands in for BlowfishNET's BlowfishCFB, written from its callers (the Utility classes decrypting
// terminal messages with a passphrase): Blowfish in CFB mode with 64-bit feedback, handed on to
// BouncyCastle's BlowfishEngine and CfbBlockCipher. The callers set no IV, so the IV is eight zero
// bytes; each call starts from it. Output has the length of the input (a last short block uses the
// first bytes of its key stream).
using System;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace BlowfishNET
{
    public class BlowfishCFB
    {
        private const int BLOCK_SIZE = 8;

        private readonly byte[] key;

        public BlowfishCFB(byte[] key, int ofs, int len)
        {
            this.key = new byte[len];
            Array.Copy(key, ofs, this.key, 0, len);
        }

        public void Encrypt(byte[] dataIn, int posIn, byte[] dataOut, int posOut, int count)
        {
            Run(true, dataIn, posIn, dataOut, posOut, count);
        }

        public void Decrypt(byte[] dataIn, int posIn, byte[] dataOut, int posOut, int count)
        {
            Run(false, dataIn, posIn, dataOut, posOut, count);
        }

        private void Run(bool encrypt, byte[] dataIn, int posIn, byte[] dataOut, int posOut, int count)
        {
            var cfb = new CfbBlockCipher(new BlowfishEngine(), BLOCK_SIZE * 8);
            cfb.Init(encrypt, new ParametersWithIV(new KeyParameter(key), new byte[BLOCK_SIZE]));

            int done = 0;
            for (; count - done >= BLOCK_SIZE; done += BLOCK_SIZE)
                cfb.ProcessBlock(dataIn, posIn + done, dataOut, posOut + done);

            int rest = count - done;
            if (rest > 0)
            {
                byte[] block = new byte[BLOCK_SIZE];
                Array.Copy(dataIn, posIn + done, block, 0, rest);
                cfb.ProcessBlock(block, 0, block, 0);
                Array.Copy(block, 0, dataOut, posOut + done, rest);
            }
        }
    }
}
