/*
 * Forwards every text write to a fixed array of underlying writers, so one output call reaches all
 * of them. The constructor stores the array, and each override below loops over it in array order,
 * passing the same arguments to each writer. Encoding comes from the first writer only, and Close
 * and Flush are forwarded the same way as writes. Callers build it once, write through it, and
 * close it to close every writer it holds.
 */
using System;
using System.IO;
using System.Text;

namespace AlneDex.Database.Marketplace.Migration.ContractsFromExcel.Loading
{
    public class CustomTextWriter : TextWriter
    {
        /// <summary>
        /// The constructor keeps the caller's array itself, not a copy, so replacing an element of
        /// that array later changes where output goes.
        /// </summary>
        public TextWriter[] Writers { get; private set; }

        /// <summary>
        /// A null array fails with a NullReferenceException at the Length check, not with the
        /// message below. Null elements are not checked and only fail when a call reaches them.
        /// </summary>
        public CustomTextWriter(TextWriter[] writers)
        {
            // At least one writer is needed because Encoding reads element 0. An empty array would
            // otherwise fail later with an index error.
            if (writers.Length < 1)
            {
                throw new Exception("Invalid TextWriter Array: Length must be greater or equal than 1");
            }

            Writers = writers;
        }

        #region TextWriter Overrides

        /// <summary>
        /// Reports the first writer's encoding even when the other writers use a different one.
        /// With Console.Out first, as in Main, this is the console's encoding.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Writers[0].Encoding; }
        }

        /// <summary>
        /// Closes the writers one after another in array order. If one throws, the exception leaves
        /// the loop and the writers after it stay open.
        /// </summary>
        public override void Close()
        {
            foreach (var textWriter in Writers)
                textWriter.Close();
        }

        /// <summary>
        /// Flushes each writer in array order, so buffered text reaches every target before this
        /// returns, unless a writer throws.
        /// </summary>
        public override void Flush()
        {
            foreach (var textWriter in Writers)
                textWriter.Flush();
        }

        public override void Write(char[] buffer)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(buffer);
        }

        /// <summary>
        /// Index and count are passed unchanged to every writer, so each receives the same slice.
        /// For example, index 2 and count 3 on "abcdef" write "cde" to all of them.
        /// </summary>
        public override void Write(char[] buffer, int index, int count)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(buffer, index, count);
        }

        public override void Write(uint value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(bool value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(char value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(ulong value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(decimal value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }
        
        /// <summary>
        /// Each writer receives the same string instance, and a null value is passed through for
        /// each writer to handle itself.
        /// </summary>
        public override void Write(string value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(double value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(float value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(int value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(long value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        public override void Write(object value)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(value);
        }

        /// <summary>
        /// Each writer does its own formatting, so each applies its own format provider and the
        /// arguments are formatted once per writer.
        /// </summary>
        public override void Write(string format, params object[] arg)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(format, arg);
        }

        public override void Write(string format, object arg0)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(format, arg0);
        }

        public override void Write(string format, object arg0, object arg1)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(format, arg0, arg1);
        }

        public override void Write(string format, object arg0, object arg1, object arg2)
        {
            foreach (var textWriter in Writers)
                textWriter.Write(format, arg0, arg1, arg2);
        }

        /// <summary>
        /// The line variants mirror the writes above. Each writer appends its own NewLine, so line
        /// endings can differ between targets.
        /// </summary>
        public override void WriteLine(char[] buffer)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(buffer);
        }

        public override void WriteLine(char[] buffer, int index, int count)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(buffer, index, count);
        }

        public override void WriteLine(uint value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(bool value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(char value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(ulong value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(decimal value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(string value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine()
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine();
        }

        public override void WriteLine(double value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(float value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(int value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(long value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(object value)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(value);
        }

        public override void WriteLine(string format, params object[] arg)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(format, arg);
        }

        public override void WriteLine(string format, object arg0)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(format, arg0);
        }

        public override void WriteLine(string format, object arg0, object arg1)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(format, arg0, arg1);
        }

        /// <summary>
        /// As with the other overloads, a writer that throws stops the loop. Earlier writers
        /// already have this line, and later ones never get it.
        /// </summary>
        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        {
            foreach (var textWriter in Writers)
                textWriter.WriteLine(format, arg0, arg1, arg2);
        }

        #endregion
    }
}
