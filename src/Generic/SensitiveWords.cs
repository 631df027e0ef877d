/*
 * Finds and masks sensitive words in UTF-8 text with a byte trie. A separator-delimited word list,
 * either the Resources asset at Path for the shared instance or a caller's string, is split and
 * inserted byte by byte into a UTree whose nodes mark word ends. ReplaceBytes walks the content
 * through the trie, keeps the longest full match, and overwrites it with one tag byte per
 * character, so output can be shorter than input.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalrero.Generic
{
	public class SensitiveWords
	{
		public const string Path = "SensitiveWords/SensitiveWords";
		private UTree<byte> sWordsTree;

		/// <summary>
		/// Built when the class is first used, which loads the resource at Path.
		/// </summary>
		private static SensitiveWords instance = new SensitiveWords();

		private SensitiveWords()
		{
			var wordsLib = Resources.Load<TextAsset>(Path).bytes;
			sWordsTree = CreateWordsTree(wordsLib, 0x2c);//','.
		}

		public SensitiveWords(string sWords, char separator)
		{
			//User Define Words Here.
			var wordsLib = ToBytes(sWords);
			sWordsTree = CreateWordsTree(wordsLib, (byte)separator);
		}

		public static SensitiveWords Instance
		{
			get { return instance; }
		}

		public string ReplaceText(string content, string targetTag)
		{
			var rst = this.ReplaceBytes(ToBytes(content), ToBytes(targetTag));
			return FromBytes(rst);
		}

		/// <summary>
		/// Returns null when no word end was reached in the trie, otherwise a new array trimmed to
		/// the bytes written.
		/// </summary>
		public byte[] ReplaceBytes(byte[] content, byte[] targetTag)
		{
			int maxTagLen = targetTag.Length;

			int contentLen = content.Length;
			var rstBytes = new byte[contentLen];
			int rstIndex = 0;
			bool replaced = false;
			bool isWordWholeLetter = false;
			// cacheWords holds the longest complete match so far and words the bytes of the
			// current attempt; both start at the same content position.
			byte[] cacheWords = null;
			UTree<byte> currentNode = sWordsTree;
			List<byte> words = new List<byte>();

			for (int i = 0; i < contentLen; i++)
			{
				byte oneChar = content[i];
				rstBytes[rstIndex] = oneChar;

				//Find Word.
				currentNode = currentNode.FindNode(oneChar);

				if (currentNode == null)
				{
					//Natural word here, check the unfinished tree word here.
					currentNode = sWordsTree;
					var wordsCharCount = words.Count;
					// On a mismatch both indexes rewind to the attempt's start; the rstIndex++
					// below and the loop's i++ then move one past it, so a failed attempt is
					// retried from the next byte.
					i -= wordsCharCount;
					rstIndex -= wordsCharCount;

					if (cacheWords != null)
					{
						int tagIndex=0;
						var cacheLen = cacheWords.Length;
						if (isWordWholeLetter)
						{
							// A letter-only word is masked only when the byte after it is not a
							// letter, so a listed "cat" inside "cats" stays.
							if (!(i + cacheLen < contentLen && IsLetter(content[i + cacheLen])))
							{
								int symbolsCount = CountSymbols(cacheWords);
								ReplaceBytes(rstBytes, rstIndex, targetTag, tagIndex, symbolsCount);
								// Minus one because the loop adds one: a two-character Chinese
								// match of 6 bytes with tag "*" writes 2 bytes, and i lands after
								// the 6 content bytes.
								rstIndex = rstIndex + symbolsCount - 1;
								i += cacheLen - 1;
							}
						}
						else
						{
							int symbolsCount = CountSymbols(cacheWords);
							ReplaceBytes(rstBytes, rstIndex, targetTag, tagIndex, symbolsCount);
							rstIndex = rstIndex + symbolsCount - 1;
							i += cacheLen - 1;
						}
						cacheWords = null;
					}
					isWordWholeLetter = false;
					words.Clear();

				}
				else if (currentNode.IsEnd)
				{
					//Find Here.
					replaced = true;
					// replaced is already set, so a result array is returned even if the
					// whole-word check later keeps the text; matching continues to allow a longer
					// word.
					words.Add(oneChar);
					cacheWords = words.ToArray();
					if (!IsLetter(oneChar))
					{
						isWordWholeLetter = false;
					}
				}
				else
				{
					if (IsLetter(oneChar) && words.Count <= 0)
					{
						// A letter right after another ASCII letter cannot start a word, so no
						// match begins inside a longer word.
						if (i > 0 && IsLetter(content[i - 1]))
						{
							//Not is the word start.
							currentNode = sWordsTree;
						}
						else
						{
							words.Add(oneChar);
							isWordWholeLetter = true;
						}
					}
					else
					{
						words.Add(oneChar);
						if (!IsLetter(oneChar))
						{
							isWordWholeLetter = false;
						}
					}
				}
				rstIndex++;
			}

			// Text ended with a full match pending; rewind to its start, mask it and keep the bytes
			// that followed it.
			if (cacheWords != null)
			{
				replaced = true;
				rstIndex = rstIndex - words.Count;
				var cacheLen = cacheWords.Length;
				int tagIndex = 0;
				int symbolsCount = CountSymbols(cacheWords);
				ReplaceBytes(rstBytes, rstIndex, targetTag, tagIndex, symbolsCount);
				rstIndex += symbolsCount;
				for (int j = cacheLen; j < words.Count; j++)
				{
					rstBytes[rstIndex++] = words[j];
				}
			}

			if (replaced)
			{
				var rst = new byte[rstIndex];
				System.Array.Copy(rstBytes, rst, rstIndex);
				return rst;
			}
			else
			{
				return null;
			}
		}

		private static UTree<byte> CreateWordsTree(byte[] words, byte separator)
		{
			UTree<byte> wordsTree = new UTree<byte>(0);
			List<byte> oneWord = new List<byte>();
			foreach (var c in words)
			{
				if (c == separator)
				{
					InsertWord(wordsTree, oneWord.ToArray());
					oneWord.Clear();
				}
				else
				{
					oneWord.Add(c);
				}
			}
			InsertWord(wordsTree, oneWord.ToArray());
			return wordsTree;
		}

		private static void InsertWord(UTree<byte> wordsTree, byte[] oneWord)
		{
			// Empty entries from consecutive or trailing separators are skipped.
			if (oneWord == null || oneWord.Length <= 0)
			{
				return;
			}
			InsertNode(wordsTree, oneWord, 0);
		}

		private static void InsertNode(UTree<byte> node, byte[] oneWord, int index)
		{
			//Find out the mathced node.
			byte value = oneWord[index];
			var childNode = node.FindNode(value);
			if (childNode == null)
			{
				childNode = new UTree<byte>(value);
				node.Insert(childNode);
			}
			var len = oneWord.Length;
			if (index == len - 1)
			{
				// Each word's last node is marked, so a word that is a prefix of another still
				// matches.
				childNode.IsEnd = true;
			}
			if	((index += 1) < oneWord.Length)
			{
				InsertNode(childNode, oneWord, index);
			}
		}

		public static string Check(string text)
		{
			return text;
		}
		
		public static void Print(byte[] bytes)
		{
			Debug.Log(FromBytes(bytes));
		}

		public static string FromBytes(byte[] bytes)
		{
			if (bytes!=null)
			{

				return System.Text.Encoding.UTF8.GetString(bytes);
			}
			else
			{
				return null;
			}
		}

		public static byte[] ToBytes(string s)
		{
			if (s != null)
			{
				return System.Text.Encoding.UTF8.GetBytes(s);
			}
			else
			{
				return null;
			}
		}

		public static void ReplaceBytes(byte[] targetBytes, int targetIndex, byte[] tagBytes, int tagIndex, int len)
		{
			if (targetBytes == null || targetBytes.Length<=0)
			{
				return;
			}
			if (tagBytes == null)
			{
				// With no tag the mask is zero bytes.
				tagBytes = new byte[] { 0 };
			}
			var maxTargetIndex = targetBytes.Length;
			var maxTagIndex = tagBytes.Length;
			for (int i = 0; i < len && targetIndex < maxTargetIndex; i++)
			{
				if (tagIndex >= maxTagIndex)
				{
					// The tag is cycled: tag "#*" over three bytes writes "#*#".
					tagIndex %= maxTagIndex;
				}
				targetBytes[targetIndex] = tagBytes[tagIndex];
				targetIndex++;
				tagIndex++;
			}
		}

		public static void ReplaceBytes(byte[] targetBytes, int targetIndex, byte tagByte, int len)
		{
			if (targetBytes == null || targetBytes.Length <= 0)
			{
				return;
			}
			var maxTargetIndex = targetBytes.Length;
			for (int i = 0; i < len && targetIndex < maxTargetIndex; i++, targetIndex++)
			{
				targetBytes[targetIndex] = tagByte;
			}
		}

		public static bool IsLetter(byte b)
		{
			// Bytes from 0x80 up belong to multi-byte UTF-8 characters and are never letters, so
			// the whole-word rule only affects ASCII words.
			if (b >= 0x80)
			{
				return false;
			}
			return System.Char.IsLetter((char)b);
		}

		public static int CountSymbols(byte[] bytes)
		{
			// Counting characters, not bytes, gives one tag byte per character.
			return System.Text.Encoding.UTF8.GetCharCount(bytes);
		}

		public static string CheckSensitive(string text, string targetTag)
		{
			return instance.ReplaceText(text, targetTag);
		}
	}
}
