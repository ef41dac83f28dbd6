/* Sustituto, fuera de Windows, de las DLL de Windows que llama SydaVel (Mono llega por un dllmap):
   de kernel32, GetPrivateProfileStringW y WritePrivateProfileStringW, que leen y escriben de verdad
   un INI plano en UTF-8; de user32, ReleaseCapture y SendMessage, que solo responden con éxito: el
   bucle de Windows que mueve la ventana no se rehace aquí. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* UTF-16 (terminada en cero) a UTF-8; devuelve memoria que hay que liberar. */
static char *a_utf8(const uint16_t *s)
{
	size_t n = 0;
	while (s[n]) n++;
	char *r = malloc(n * 3 + 1), *p = r;
	for (size_t i = 0; i < n; i++)
	{
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80) *p++ = c;
		else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
		else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
	}
	*p = 0;
	return r;
}

/* Copia len bytes UTF-8 en destino como UTF-16: como mucho tamano - 1 unidades y el cero. */
static int a_utf16(const char *s, size_t len, uint16_t *destino, int tamano)
{
	int n = 0;
	for (size_t i = 0; i < len && n < tamano - 1;)
	{
		uint32_t c = (unsigned char)s[i++];
		int mas = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		if (mas) c &= 0x3F >> mas;
		while (mas-- > 0 && i < len) c = c << 6 | (s[i++] & 0x3F);
		if (c < 0x10000) destino[n++] = c;
		else if (n + 2 <= tamano - 1) { c -= 0x10000; destino[n++] = 0xD800 | c >> 10; destino[n++] = 0xDC00 | (c & 0x3FF); }
		else break;
	}
	destino[n] = 0;
	return n;
}

static char *leer_archivo(const char *ruta, size_t *largo)
{
	FILE *f = fopen(ruta, "rb");
	if (!f) return NULL;
	fseek(f, 0, SEEK_END);
	long n = ftell(f);
	fseek(f, 0, SEEK_SET);
	char *t = malloc(n + 1);
	*largo = fread(t, 1, n, f);
	t[*largo] = 0;
	fclose(f);
	return t;
}

static void recortar(const char **a, const char **b)
{
	while (*a < *b && isspace((unsigned char)**a)) (*a)++;
	while (*b > *a && isspace((unsigned char)(*b)[-1])) (*b)--;
}

static int igual(const char *a, const char *b, const char *nombre)
{
	return (size_t)(b - a) == strlen(nombre) && strncasecmp(a, nombre, b - a) == 0;
}

struct hallazgo
{
	const char *valor, *fin_valor;
	long linea, fin_linea; /* la línea de la clave, con su salto */
	long fin_seccion;      /* tras la última línea no vacía de la sección; -1 sin sección */
};

/* Busca la clave en la primera sección de ese nombre; 1 si la halla. */
static int buscar(const char *t, const char *seccion, const char *clave, struct hallazgo *h)
{
	int dentro = 0;
	h->fin_seccion = -1;
	for (const char *l = t; *l;)
	{
		const char *fin = strchr(l, '\n');
		if (!fin) fin = l + strlen(l);
		const char *siguiente = *fin ? fin + 1 : fin, *a = l, *b = fin;
		recortar(&a, &b);
		if (a < b && *a == '[')
		{
			if (dentro) break;
			const char *c = memchr(a, ']', b - a), *n = a + 1;
			if (c) recortar(&n, &c);
			if (c && igual(n, c, seccion)) { dentro = 1; h->fin_seccion = siguiente - t; }
		}
		else if (dentro && a < b)
		{
			h->fin_seccion = siguiente - t;
			const char *signo = memchr(a, '=', b - a);
			if (signo && *a != ';')
			{
				const char *k = a, *fin_k = signo;
				recortar(&k, &fin_k);
				if (igual(k, fin_k, clave))
				{
					h->valor = signo + 1;
					h->fin_valor = b;
					recortar(&h->valor, &h->fin_valor);
					h->linea = l - t;
					h->fin_linea = siguiente - t;
					return 1;
				}
			}
		}
		l = siguiente;
	}
	return 0;
}

int GetPrivateProfileStringW(const uint16_t *seccion, const uint16_t *clave, const uint16_t *porDefecto,
	uint16_t *valor, int tamano, const uint16_t *archivo)
{
	if (tamano <= 0) return 0;
	char *s = a_utf8(seccion), *k = a_utf8(clave), *ruta = a_utf8(archivo);
	size_t largo;
	char *t = leer_archivo(ruta, &largo);
	struct hallazgo h;
	int n = 0;
	if (t && buscar(t, s, k, &h)) n = a_utf16(h.valor, h.fin_valor - h.valor, valor, tamano);
	else
	{
		for (; porDefecto && porDefecto[n] && n < tamano - 1; n++) valor[n] = porDefecto[n];
		valor[n] = 0;
	}
	free(s); free(k); free(ruta); free(t);
	return n;
}

int WritePrivateProfileStringW(const uint16_t *seccion, const uint16_t *clave, const uint16_t *valor, const uint16_t *archivo)
{
	if (!seccion || !clave || !valor || !archivo) return 0;
	char *s = a_utf8(seccion), *k = a_utf8(clave), *v = a_utf8(valor), *ruta = a_utf8(archivo);
	size_t largo = 0;
	char *t = leer_archivo(ruta, &largo);
	if (!t) t = calloc(1, 1);
	char *nueva = malloc(strlen(s) + strlen(k) + strlen(v) + 8);
	struct hallazgo h;
	long desde, hasta;
	if (buscar(t, s, k, &h))
	{
		desde = h.linea, hasta = h.fin_linea;
		sprintf(nueva, "%s=%s\n", k, v);
	}
	else if (h.fin_seccion >= 0)
	{
		desde = hasta = h.fin_seccion;
		sprintf(nueva, "%s%s=%s\n", desde > 0 && t[desde - 1] != '\n' ? "\n" : "", k, v);
	}
	else
	{
		desde = hasta = largo;
		sprintf(nueva, "%s[%s]\n%s=%s\n", largo > 0 && t[largo - 1] != '\n' ? "\n" : "", s, k, v);
	}
	FILE *f = fopen(ruta, "wb");
	int hecho = f != NULL;
	if (f)
	{
		fwrite(t, 1, desde, f);
		fputs(nueva, f);
		fwrite(t + hasta, 1, largo - hasta, f);
		hecho = fclose(f) == 0;
	}
	free(s); free(k); free(v); free(ruta); free(t); free(nueva);
	return hecho;
}

int ReleaseCapture(void) { return 1; }

void *SendMessage(void *ventana, int mensaje, void *w, void *l) { return NULL; }
