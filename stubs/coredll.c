/* Stand-in for the handheld's coredll.dll sound calls (PlaySound, PlaySoundW): it plays
   nothing, but reads the named file, says on stderr what it would play, and returns TRUE only
   for a readable RIFF/WAVE file. */
#include <stdio.h>
#include <string.h>

int PlaySound(const char *nome, void *modulo, int flags)
{
    char cabecalho[12];
    FILE *f = nome ? fopen(nome, "rb") : NULL;
    int ok = f && fread(cabecalho, 1, 12, f) == 12
        && memcmp(cabecalho, "RIFF", 4) == 0 && memcmp(cabecalho + 8, "WAVE", 4) == 0;
    if (f)
        fclose(f);
    fprintf(stderr, ok ? "coredll: tocando %s\n" : "coredll: não é um arquivo WAVE: %s\n", nome ? nome : "(nenhum)");
    return ok;
}

int PlaySoundW(const char *nome, int modulo, int flags)
{
    return PlaySound(nome, 0, flags);
}
